using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	static void StartGame ()
	{
		Scene.StartGame ("faceCam");
	}

	static UICanvases Screen ()
	{
		return Scene.Screen ();
	}

	// title, multi, the fighter chosen: the lobby, its word lists loaded
	static UICanvases EnterLobby ()
	{
		StartGame ();
		Screen ().btnMulti ();
		Scene.Run (1);
		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_LOBBY, GameUI.state);
		// The extra frames let the lobby load its word lists.
		Scene.Run (3);
		return Screen ();
	}

	[Fact]
	public void RegionConnectAndNewGameReachARoomAndTheFight ()
	{
		UICanvases lobby = EnterLobby ();
		// Before a region is chosen, a new game neither joins a room nor starts the fight.
		lobby.btnPhotonNewGame ();
		Assert.False (PhotonNetwork.inRoom);
		Assert.Equal (GameUI.ST_LOBBY, GameUI.state);

		lobby.btnPhotonUS ();
		Assert.Equal (CloudRegionCode.us, PhotonNetwork.region);
		lobby.btnPhotonHK ();
		Assert.Equal (CloudRegionCode.asia, PhotonNetwork.region);
		lobby.btnPhotonNewGame ();
		Assert.True (PhotonNetwork.isMasterClient);
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Assert.True (MapManager.rootRoom);
		Scene.Run (1);
		// The lobby screen is gone a frame after the fight starts.
		Assert.False (lobby);

		// quitting the fight leaves the room through the lobby's PhotonMenu, its screen gone
		Screen ().btnQuit ();
		Scene.Run (1);
		Assert.False (PhotonNetwork.connected);
		Assert.False (PhotonNetwork.inRoom);
		Assert.False (GameUI.isMulti);
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void LobbyBackLeavesTheServerForTheTitle ()
	{
		UICanvases lobby = EnterLobby ();
		lobby.btnPhotonJP ();
		Assert.Equal (CloudRegionCode.jp, PhotonNetwork.region);
		lobby.btnPhotonUK ();
		Assert.Equal (CloudRegionCode.eu, PhotonNetwork.region);
		lobby.btnPhotonBack ();
		Scene.Run (1);
		Assert.False (PhotonNetwork.connected);
		Assert.False (lobby);
		Assert.False (GameUI.isMulti);
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
	}

	[Fact]
	public void RenameCompleteRefusesAListedWordAndTakesAClean ()
	{
		// The name is set before entering so the rename field starts from it.
		PhotonNetwork.playerName = "Hero";
		UserInfo.m_userName = "Hero";
		UICanvases lobby = EnterLobby ();
		InputField field = GameUI.objUI.transform.Find ("uiLobby/inputField").GetComponent<InputField> ();
		GameObject tip = GameUI.objUI.transform.Find ("uiLobby/minGanTip").gameObject;

		lobby.btnPhotonRename ();
		Assert.True (field.gameObject.activeSelf);
		Assert.Equal ("Hero", field.text);
		// a word of SensitiveLexicon1.txt, then one of SensitiveLexicon.csv
		foreach (string name in new[] { "xcheatx", "spammer" }) {
			field.text = name;
			lobby.btnPhotonRenameComplete ();
			// A refused name keeps the old player name and puts it back into the field.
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

	static int RecordingSetting ()
	{
		// -1 when never set; the options store 1 for on, 0 for off and 2 for auto.
		return ZPlayerPrefs.GetInt ("EVERYPLAY", -1, true);
	}

	[Fact]
	public void RecordingOnOffAndAutoThroughTheOptionsAndAFight ()
	{
		StartGame ();
		GameObject overlay = uiEveryPlay.GetInstance ().faceCam;
		Assert.False (overlay.activeSelf);
		Screen ().btnOptions ();
		UICanvases options = Screen ();
		options.btnEveryPlayOn ();
		Assert.Equal (1, RecordingSetting ());
		Assert.True (overlay.activeSelf);
		Assert.True (Everyplay.FaceCamIsSessionRunning ());
		options.btnEveryPlayOff ();
		Assert.Equal (0, RecordingSetting ());
		Assert.False (overlay.activeSelf);
		Assert.False (Everyplay.FaceCamIsSessionRunning ());
		// Auto neither shows the overlay nor records until a fight starts.
		options.btnEveryPlayAuto ();
		Assert.Equal (2, RecordingSetting ());
		Assert.False (overlay.activeSelf);
		Assert.False (Everyplay.IsRecording ());

		// the fight is recorded while it runs
		options.btnBackOptions ();
		Screen ().btnTraining ();
		Scene.Run (1);
		Screen ().btnSelect ();
		Scene.Run (1);
		Assert.True (Everyplay.IsRecording ());
		Screen ().btnQuit ();
		Scene.Run (1);
		Assert.False (Everyplay.IsRecording ());
		Screen ().btnPlayLastEveryplayRecording ();
		Assert.Equal ("PlayLastRecording", Everyplay.LastAction);
		Screen ().btnShareEveryPlay ();
		Assert.Equal ("ShowSharingModal", Everyplay.LastAction);
		Assert.Empty (PlayerLoop.errors);
	}

	// the overlay with recording on (read from the setting), started
	static dragCamera FaceCam ()
	{
		// Set before the view is made, so the overlay reads recording as on when it starts.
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
		// The delta moves the overlay from where it is to (x, y).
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
			// The stop-mic button takes whichever of -33 and -180 the start button does not.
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
		// Recording state is static, so a recording left by another test is stopped first.
		Everyplay.StopRecording ();
		// In ST_READY the started overlay records, as the next assertion checks.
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
		// A second click hides the controls again.
		cam.btnClick ();
		Assert.False (cam.RecordingControls.activeSelf);
		cam.btnClick ();
		// The hide comes 360 frames after the last click: still shown at 359, hidden at 360.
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
		// The kit removes itself a frame after being disabled.
		Scene.Run (1);
		Assert.False (kit);

		ZPlayerPrefs.SetInt ("REPLYKIT", 0);
		// With the setting 0 the kit starts inactive.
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
		// The message is drawn again on the next frame, not only once.
		Scene.Run (1);
		Assert.Contains (GUI.drawnLabels, l => l.EndsWith ("lobby opened"));
	}
}
