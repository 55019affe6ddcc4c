using UnityEngine;

// Recording setting (on the face-cam overlay view "faceCam"): kept as ZPlayerPrefs "EVERYPLAY",
// 0 off, 1 on (fights recorded, face cam shown), 2 auto (fights recorded, no face cam)
public class uiEveryPlay : MonoBehaviour
{
	public const int EVERYPLAY_OFF = 0;
	public const int EVERYPLAY_ON = 1;
	public const int EVERYPLAY_AUTO = 2;

	static uiEveryPlay instance;

	public GameObject faceCam;
	int mode;

	public static uiEveryPlay GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		setMode (ZPlayerPrefs.GetInt ("EVERYPLAY", EVERYPLAY_OFF, true));
	}

	void FixedUpdate ()
	{
		updateRecording ();
	}

	public void btnEveryPlayOn ()
	{
		setMode (EVERYPLAY_ON);
	}

	public void btnEveryPlayOff ()
	{
		setMode (EVERYPLAY_OFF);
	}

	public void btnEveryPlayAuto ()
	{
		setMode (EVERYPLAY_AUTO);
	}

	void setMode (int m)
	{
		mode = m;
		ZPlayerPrefs.SetInt ("EVERYPLAY", m);
		faceCam.SetActive (m == EVERYPLAY_ON);
		if (m == EVERYPLAY_ON) {
			Everyplay.FaceCamStartSession ();
		} else {
			Everyplay.FaceCamStopSession ();
		}
		updateRecording ();
	}

	// a fight is recorded while it runs
	void updateRecording ()
	{
		bool record = mode != EVERYPLAY_OFF && GameUI.state == GameUI.ST_READY;
		if (record && !Everyplay.IsRecording ()) {
			Everyplay.StartRecording ();
		} else if (!record && Everyplay.IsRecording ()) {
			Everyplay.StopRecording ();
		}
	}
}
