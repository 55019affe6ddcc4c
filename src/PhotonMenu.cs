using UnityEngine;
using UnityEngine.UI;

// The multiplayer lobby (on the ST_LOBBY screen "uiMulti"): regions, a new room, the player's name
public class PhotonMenu : MonoBehaviour
{
	static PhotonMenu instance;

	public string gameVersion = "1.0";
	public InputField inputField;

	public static PhotonMenu getInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	public void Disconnect ()
	{
		PhotonNetwork.Disconnect ();
	}

	// the fighter was chosen before the lobby: a new room goes straight to the fight
	public void newGame ()
	{
		if (!PhotonNetwork.CreateRoom (null)) {
			return;
		}
		GameUI.isMulti = true;
		GameUI.setState (GameUI.ST_READY);
	}

	public void back ()
	{
		Disconnect ();
		GameUI.setState (GameUI.ST_LEAVEGAMEMULTI);
	}

	public void connectUS ()
	{
		connect (CloudRegionCode.us);
	}

	public void connectHK ()
	{
		connect (CloudRegionCode.asia);
	}

	public void connectJP ()
	{
		connect (CloudRegionCode.jp);
	}

	public void connectUK ()
	{
		connect (CloudRegionCode.eu);
	}

	// another region first leaves the current one
	void connect (CloudRegionCode region)
	{
		Disconnect ();
		PhotonNetwork.ConnectToRegion (region, gameVersion);
	}

	public void rename ()
	{
		inputField.text = PhotonNetwork.playerName;
		inputField.gameObject.SetActive (true);
	}

	public void renameComplete ()
	{
		PhotonNetwork.playerName = inputField.text;
		UserInfo.m_userName = inputField.text;
		inputField.gameObject.SetActive (false);
	}
}
