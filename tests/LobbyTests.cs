using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	// the lobby screen as GameUI shows it for ST_LOBBY; its Start loads the word lists
	static UICanvases Lobby ()
	{
		GameUI.setState (GameUI.ST_LOBBY);
		if (!GameUI.objUI)
			GameUI.objUI = Scene.View ("uiMulti");
		Scene.Run (3);
		return GameUI.objUI.GetComponent<UICanvases> ();
	}

	[Fact]
	public void RegionConnectAndNewGameReachARoomAndTheFight ()
	{
		Scene.Reset ();
		PhotonNetwork.Disconnect ();
		Scene.Add<GameUI> ("GameUI");
		GameUI.isMulti = true;
		UICanvases lobby = Lobby ();
		GameObject lobbyObj = lobby.gameObject;

		lobby.btnPhotonNewGame ();
		Assert.False (PhotonNetwork.inRoom);
		Assert.Equal (GameUI.ST_LOBBY, GameUI.state);

		lobby.btnPhotonUS ();
		Assert.Equal (CloudRegionCode.us, PhotonNetwork.region);
		lobby.btnPhotonHK ();
		Assert.Equal (CloudRegionCode.asia, PhotonNetwork.region);
		lobby.btnPhotonNewGame ();
		Assert.True (PhotonNetwork.isMasterClient);
		Assert.True (GameUI.isMulti);
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Scene.Run (1);
		Assert.False (lobbyObj);

		// quitting the fight leaves through the lobby's PhotonMenu, its screen gone
		Scene.Add<UICanvases> ("uiPauseMenu").btnBackMulti ();
		Assert.False (PhotonNetwork.connected);
		Assert.False (PhotonNetwork.inRoom);
		Assert.Equal (GameUI.ST_LEAVEGAMEMULTI, GameUI.state);
	}

	[Fact]
	public void LobbyBackLeavesTheServerAndTheScreen ()
	{
		Scene.Reset ();
		PhotonNetwork.Disconnect ();
		Scene.Add<GameUI> ("GameUI");
		GameUI.isMulti = true;
		UICanvases lobby = Lobby ();
		lobby.btnPhotonJP ();
		Assert.Equal (CloudRegionCode.jp, PhotonNetwork.region);
		lobby.btnPhotonUK ();
		Assert.Equal (CloudRegionCode.eu, PhotonNetwork.region);
		lobby.btnPhotonBack ();
		Scene.Run (1);
		Assert.False (PhotonNetwork.connected);
		Assert.False (lobby);
		Assert.Equal (GameUI.ST_LEAVEGAMEMULTI, GameUI.state);
	}

	[Fact]
	public void RenameCompleteRefusesAListedWordAndTakesAClean ()
	{
		Scene.Reset ();
		Scene.Add<GameUI> ("GameUI");
		PhotonNetwork.playerName = "Hero";
		UserInfo.m_userName = "Hero";
		UICanvases lobby = Lobby ();
		InputField field = GameUI.objUI.transform.Find ("uiLobby/inputField").GetComponent<InputField> ();
		GameObject tip = GameUI.objUI.transform.Find ("uiLobby/minGanTip").gameObject;

		lobby.btnPhotonRename ();
		Assert.True (field.gameObject.activeSelf);
		Assert.Equal ("Hero", field.text);
		// a word of SensitiveLexicon1.txt, then one of SensitiveLexicon.csv
		foreach (string name in new[] { "xcheatx", "spammer" }) {
			field.text = name;
			lobby.btnPhotonRenameComplete ();
			Assert.Equal ("Hero", PhotonNetwork.playerName);
			Assert.Equal ("Hero", field.text);
			Assert.True (tip.activeSelf);
			Assert.True (GameUI.GetInstance ().m_minGanTipVisible);
			lobby.ClostTip ();
			Assert.False (tip.activeSelf);
			Assert.False (GameUI.GetInstance ().m_minGanTipVisible);
		}
		field.text = "Zed";
		lobby.btnPhotonRenameComplete ();
		Assert.Equal ("Zed", PhotonNetwork.playerName);
		Assert.False (field.gameObject.activeSelf);
		Assert.False (tip.activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}

	// the options screen's recording buttons, where UICanvases looks them up
	static UICanvases OptionsButtons ()
	{
		UICanvases opts = Scene.Add<UICanvases> ("uiOptions");
		foreach (string path in new[] { "BtnEveryPlayRecord/btnEveryPlayAuto", "BtnEveryPlayRecord/btnEveryPlayoff", "BtnEveryPlayRecord/btnEveryPlayon", "BtnReplayKit/btnOn", "BtnReplayKit/btnOff" }) {
			string[] parts = path.Split ('/');
			Transform group = opts.transform.Find (parts[0]);
			if (group == null) {
				group = new GameObject (parts[0]).transform;
				group.SetParent (opts.transform);
			}
			GameObject btn = new GameObject (parts[1]);
			btn.AddComponent<Image> ();
			btn.transform.SetParent (group);
		}
		return opts;
	}

	static int RecordingSetting ()
	{
		return ZPlayerPrefs.GetInt ("EVERYPLAY", -1, true);
	}

	[Fact]
	public void RecordingOnOffAndAutoThroughTheOptionsButtons ()
	{
		Scene.Reset ();
		Everyplay.StopRecording ();
		ZPlayerPrefs.SetInt ("EVERYPLAY", 0);
		Scene.Add<GameUI> ("GameUI");
		GameUI.state = GameUI.ST_OPTIONS;
		GameObject overlay = Scene.View ("faceCam").transform.Find ("overlay").gameObject;
		UICanvases opts = OptionsButtons ();
		Scene.Run (1);
		Assert.False (overlay.activeSelf);

		opts.btnEveryPlayOn ();
		Assert.Equal (1, RecordingSetting ());
		Assert.True (overlay.activeSelf);
		Assert.True (Everyplay.FaceCamIsSessionRunning ());
		Assert.False (Everyplay.IsRecording ());
		GameUI.state = GameUI.ST_READY;
		Scene.Run (1);
		Assert.True (Everyplay.IsRecording ());

		opts.btnEveryPlayOff ();
		Assert.Equal (0, RecordingSetting ());
		Assert.False (overlay.activeSelf);
		Assert.False (Everyplay.FaceCamIsSessionRunning ());
		Assert.False (Everyplay.IsRecording ());

		opts.btnEveryPlayAuto ();
		Assert.Equal (2, RecordingSetting ());
		Assert.False (overlay.activeSelf);
		Assert.True (Everyplay.IsRecording ());
		GameUI.state = GameUI.ST_RESULT;
		Scene.Run (1);
		Assert.False (Everyplay.IsRecording ());
		opts.btnPlayLastEveryplayRecording ();
		Assert.Equal ("PlayLastRecording", Everyplay.LastAction);
		opts.btnShareEveryPlay ();
		Assert.Equal ("ShowSharingModal", Everyplay.LastAction);
		Assert.Empty (PlayerLoop.errors);
	}

	// the overlay with recording on (read from the setting), started
	static dragCamera FaceCam ()
	{
		ZPlayerPrefs.SetInt ("EVERYPLAY", 1);
		dragCamera cam = Scene.View ("faceCam").GetComponentInChildren<dragCamera> ();
		Scene.Run (2);
		Assert.True (cam.gameObject.activeInHierarchy);
		return cam;
	}

	static void Drag (dragCamera cam, float x, float y)
	{
		PointerEventData e = new PointerEventData (null);
		cam.OnBeginDrag (e);
		Assert.True (cam.closeArea.activeSelf);
		Assert.False (cam.RecordingControls.activeSelf);
		e.delta = new Vector2 (x - cam.transform.position.x, y - cam.transform.position.y);
		cam.OnDrag (e);
		cam.OnEndDrag (e);
	}

	[Fact]
	public void DroppingTheFaceCamInAQuadrantLaysOutTheControlsAndMovesThePreview ()
	{
		Scene.Reset ();
		dragCamera cam = FaceCam ();
		// drop point, controls' offset, start button's place: top right, bottom right, top left, bottom left
		float[][] cases = {
			new float[] { 1000, 500, 0, 0, -180 },
			new float[] { 1000, 200, 0, 200, -33 },
			new float[] { 300, 500, 200, 0, -33 },
			new float[] { 300, 200, 220, 200, -180 },
		};
		foreach (float[] c in cases) {
			Drag (cam, c[0], c[1]);
			Assert.True (cam.RecordingControls.activeSelf);
			Assert.False (cam.closeArea.activeSelf);
			Assert.Equal (new Vector3 (c[2], c[3], 0), cam.RecordingControls.transform.localPosition);
			Assert.Equal (new Vector3 (-21, c[4], 0), cam.BtnStart.transform.localPosition);
			Assert.Equal (new Vector3 (-180, c[4] == -33 ? -180 : -33, 0), cam.BtnStopMic.transform.localPosition);
			Assert.True (cam.gameObject.activeInHierarchy);
		}
		// 1280x720: the preview is measured from the right and top edges, 46 px in, 91 px wide
		Assert.Equal (1280 - 346, Everyplay.FaceCamPreviewPositionX);
		Assert.Equal (720 - 246, Everyplay.FaceCamPreviewPositionY);
		Assert.Equal (91, Everyplay.FaceCamPreviewSideWidth);
		Assert.Equal (cam.transform.position, cam.everyplayIcon.transform.position);
	}

	[Fact]
	public void DroppingTheFaceCamOnTheCloseAreaTurnsRecordingOff ()
	{
		Scene.Reset ();
		Everyplay.StopRecording ();
		Scene.Add<GameUI> ("GameUI");
		GameUI.state = GameUI.ST_READY;
		dragCamera cam = FaceCam ();
		Assert.True (Everyplay.IsRecording ());
		Drag (cam, cam.closeArea.transform.position.x, cam.closeArea.transform.position.y);
		Assert.Equal (0, RecordingSetting ());
		Assert.False (Everyplay.IsRecording ());
		Assert.False (cam.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ControlsToggleAndHide360StepsAfterTheLastClick ()
	{
		Scene.Reset ();
		dragCamera cam = FaceCam ();
		Assert.False (cam.RecordingControls.activeSelf);
		cam.btnClick ();
		Assert.True (cam.RecordingControls.activeSelf);
		Scene.Run (200);
		cam.btnClick ();
		Assert.False (cam.RecordingControls.activeSelf);
		cam.btnClick ();
		Scene.Run (359);
		Assert.True (cam.RecordingControls.activeSelf);
		Scene.Run (1);
		Assert.False (cam.RecordingControls.activeSelf);
	}

	[Fact]
	public void ReplayKitReadsItsSettingAndRemovesItself ()
	{
		Scene.Reset ();
		ZPlayerPrefs.SetInt ("REPLYKIT", 1);
		uiReplayKit kit = Scene.Add<uiReplayKit> ("uiReplayKit");
		Assert.True (kit.gameObject.activeSelf);
		kit.setReplayKitEnabled (false);
		Assert.False (kit.gameObject.activeSelf);
		Scene.Run (1);
		Assert.False (kit);

		ZPlayerPrefs.SetInt ("REPLYKIT", 0);
		Assert.False (Scene.Add<uiReplayKit> ("uiReplayKit").gameObject.activeSelf);
	}

	[Fact]
	public void ReporterGUIDrawsTheLoggedMessages ()
	{
		Scene.Reset ();
		GameObject log = new GameObject ("Reporter");
		log.AddComponent<Reporter> ();
		log.AddComponent<ReporterGUI> ();
		Debug.Log ("lobby opened");
		Scene.Run (1);
		Assert.Contains (GUI.drawnLabels, l => l.EndsWith ("lobby opened"));
		Scene.Run (1);
		Assert.Contains (GUI.drawnLabels, l => l.EndsWith ("lobby opened"));
	}
}
