// Stand-in for the Reporter log-viewer asset: collects the log messages Unity reports and draws them as labels.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public class Log
	{
		public string condition;
		public string stackTrace;
		public LogType logType;
	}

	public List<Log> logs = new List<Log>();
	public int maxLogs = 100;
	public float lineHeight = 20f;

	void OnEnable()
	{
		Application.logMessageReceived += CaptureLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= CaptureLog;
	}

	void CaptureLog(string condition, string stackTrace, LogType type)
	{
		logs.Add(new Log { condition = condition, stackTrace = stackTrace, logType = type });
		if (logs.Count > maxLogs)
			logs.RemoveAt(0);
	}

	public void OnGUIDraw()
	{
		for (int i = 0; i < logs.Count; i++)
			GUI.Label(new Rect(0, i * lineHeight, Screen.width, lineHeight), "[" + logs[i].logType + "] " + logs[i].condition);
	}
}
