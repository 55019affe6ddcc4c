using UnityEngine;
using Xunit;

public class EffectsTests
{
	[Fact]
	public void RotateSpinsHundredDegreesASecondAboutY()
	{
		Scene.Reset();
		Rotate rotate = Scene.Add<Rotate>("spinner");
		// The test name gives 100 degrees a second and 50 frames must reach about 100, so a frame
		// here is a fiftieth of a second.
		Scene.Run(50);
		Assert.InRange(rotate.transform.eulerAngles.y, 99f, 101f);
	}

	[Fact]
	public void ParticleCleanUpDestroysOrDeactivatesOnceTheSystemIsDead()
	{
		Scene.Reset();
		CFX_AutoDestructShuriken fx = Scene.Add<CFX_AutoDestructShuriken>("fx");
		GameObject fxObj = fx.gameObject;
		CFX_AutoDestructShuriken once = Scene.Add<CFX_AutoDestructShuriken>("fxOnce");
		once.OnlyDeactivate = true;
		// At 30 frames the system is still playing, so the object must still exist.
		Scene.Run(30);
		Assert.True(fxObj);
		// By frame 90 the system is dead: the default component destroys its object, while
		// OnlyDeactivate only turns it off.
		Scene.Run(60);
		Assert.False(fxObj);
		Assert.True(once.gameObject);
		Assert.False(once.gameObject.activeSelf);
	}
}

public class PopupTests
{
	[Fact]
	public void MessagePopupShowsSuccessThenFailed()
	{
		Scene.Reset();
		GameObject popup = Scene.View("uimessage");
		uimessage msg = popup.GetComponent<uimessage>();
		msg.setMessage("done");
		Assert.Equal("done", popup.transform.Find("message").GetComponent<TMPro.TextMeshProUGUI>().text);
		Assert.True(popup.transform.Find("TextSuccess").gameObject.activeSelf);
		Assert.False(popup.transform.Find("TextFailed").gameObject.activeSelf);
		// A failure hides the message text and shows TextFailed in its place.
		msg.setTextFailed("x");
		Assert.False(popup.transform.Find("message").gameObject.activeSelf);
		Assert.True(popup.transform.Find("TextFailed").gameObject.activeSelf);
	}

	// a training fight to its result screen, recorded or not; its one enemy falls
	static GameObject ResultShareVideoPopup(bool recorded)
	{
		Scene.StartGame("faceCam");
		if (recorded)
			uiEveryPlay.GetInstance().btnEveryPlayAuto();
		Scene.Screen().btnTraining();
		Scene.Run(1);
		Scene.Screen().btnSelect();
		Scene.Run(31);
		// Zeroing every character but the player's own ends the training fight on the next frame.
		foreach (Character c in MapManager.rootRoom.GetComponentsInChildren<Character>())
			if (c != Character.player)
				c.hp = 0;
		Scene.Run(1);
		Assert.Equal(GameUI.ST_RESULT, GameUI.state);
		return GameUI.objUI.transform.Find("popupshare").gameObject;
	}

	[Fact]
	public void ShareVideoPopupShowsAfterARecordedFightAndDestroysItsObject()
	{
		// Without recording the share popup stays hidden on the result screen.
		Assert.False(ResultShareVideoPopup(false).activeSelf);
		GameObject popup = ResultShareVideoPopup(true);
		Assert.True(popup.activeSelf);
		Scene.Screen().btnShareEveryPlay();
		Assert.Equal("ShowSharingModal", Everyplay.LastAction);
		// Destroy takes effect only after the frame, hence the Run(1) before the check.
		popup.GetComponent<shareVideoPopup>().DestroySelf();
		Scene.Run(1);
		Assert.False(popup);
		Assert.Empty(PlayerLoop.errors);
	}
}
