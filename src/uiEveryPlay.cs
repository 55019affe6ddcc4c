using UnityEngine;

public class uiEveryPlay : MonoBehaviour
{
	static uiEveryPlay instance;

	public static uiEveryPlay GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	public void btnEveryPlayOn () {}
	public void btnEveryPlayOff () {}
	public void btnEveryPlayAuto () {}
}
