using UnityEngine;

public class PhotonMenu : MonoBehaviour
{
	static PhotonMenu instance;

	public static PhotonMenu getInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	public void Disconnect () {}
	public void newGame () {}
	public void back () {}
	public void connectUS () {}
	public void connectHK () {}
	public void connectJP () {}
	public void connectUK () {}
	public void rename () {}
	public void renameComplete () {}
}
