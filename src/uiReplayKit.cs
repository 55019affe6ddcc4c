/*
 * Shows or hides this singleton's game object based on a stored setting, and a repeating tick
 * keeps the object's active state matched to that flag; setReplayKitEnabled changes both at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class uiReplayKit : MonoBehaviour {

	bool isReplayKitEnabled = false;
	public static uiReplayKit instance = null;

	public GameObject objPaused;
	public GameObject objRecord;
	public GameObject objLoading;
	private State state;
	
	private enum State { READY , RECORDING , PROCESSINGVIDEO , PREVIEW } 

	public static uiReplayKit GetInstance(){
		return instance;
	}
	void Awake(){
		instance = this;
	
		DontDestroyOnLoad(gameObject);
		isReplayKitEnabled = false;

		Destroy(gameObject);

	    // Zero, which is also the default when nothing is stored, disables and hides it; any other
	    // value enables it.
	    int replayKitSetting = ZPlayerPrefs.GetInt("REPLYKIT", 0, true);
		if(replayKitSetting == 0){
			isReplayKitEnabled = false;
			gameObject.SetActive (false);
		}
		else{
			isReplayKitEnabled = true;
		}
	
		// Runs immediately, then every 0.02 seconds.
		InvokeRepeating ("tick", 0.0f , 0.02f );
	}
	void tick() {
		// Only writes when the states differ.
		if(gameObject.GetActive() != isReplayKitEnabled){
			gameObject.SetActive(isReplayKitEnabled);	
		}
		if(isReplayKitEnabled == false) return;

	}
	
	public void StartRecording () {
		toggleRecording ();
	}
	
	public void StopRecording () {
		toggleRecording ();

	}
	
	
	private void toggleRecording() {
	}
	
	public void setReplayKitEnabled(bool state){
    	Debug.Log(state);
		
        isReplayKitEnabled = state;
		gameObject.SetActive (isReplayKitEnabled);
	}
	
}
