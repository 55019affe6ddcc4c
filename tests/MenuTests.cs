using System;
using System.IO;
using System.Threading;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus: each button's UICanvases handler on its screen as GameUI shows it (GameUI.objUI).
public class MenuTests
{
	static void StartGame ()
	{
		Scene.StartGame ();
	}

	static UICanvases Screen ()
	{
		return Scene.Screen ();
	}

	/// <summary>
	/// Transform.Find takes a slash-separated path below objUI. A missing child returns null, so
	/// .gameObject throws and a renamed UI object fails the test here.
	/// </summary>
	static GameObject UI (string path)
	{
		return GameUI.objUI.transform.Find (path).gameObject;
	}

	/// <summary>
	/// The chosen option shows the sprite "btnyellowsquare" and the others show "btnbeige", so the
	/// sprite name tells which choice is active.
	/// </summary>
	static string SpriteOf (string path)
	{
		return UI (path).GetComponent<Image> ().sprite.name;
	}

	static string TextOf (string path)
	{
		return UI (path).GetComponent<Text> ().text;
	}

	/// <summary>
	/// The ID indexes GameSave.charStatus and charTryCount.
	/// </summary>
	static int CharID (string name)
	{
		return GameUI.getCharID (name);
	}

	[Fact]
	public void OptionsChooseQualitySoundLanguageAndBackSaves ()
	{
		StartGame ();
		Screen ().btnOptions ();
		Assert.Equal (GameUI.ST_OPTIONS, GameUI.state);
		UICanvases options = Screen ();
		options.btnBest ();
		Assert.Equal ("btnyellowsquare", SpriteOf ("btnQuality2"));
		Assert.Equal ("btnbeige", SpriteOf ("btnQuality0"));
		// The button named btnQuality2 gives quality level 8, yet qualityLevel is saved as 0 after
		// btnFast, so button indexes and levels differ.
		Assert.Equal (8, QualitySettings.GetQualityLevel ());
		options.btnSFXOff ();
		options.btnLayout (2);
		Assert.Equal ("btnyellowsquare", SpriteOf ("btnLayout/btnLayout2"));
		string language = LocalizationManager.CurrentLanguage;
		// The method name is spelled as UICanvases declares it. Right then left must land back on
		// the starting language.
		options.btnLanuageRight ();
		Assert.NotEqual (language, LocalizationManager.CurrentLanguage);
		options.btnLanguageLeft ();
		Assert.Equal (language, LocalizationManager.CurrentLanguage);
		// fast quality also turns recording off
		options.btnFast ();
		Assert.Equal ("btnyellowsquare", SpriteOf ("BtnEveryPlayRecord/btnEveryPlayoff"));
		// The default of 1 would come back if the key were never written, so 0 proves the fast
		// quality setting stored recording off.
		Assert.Equal (0, ZPlayerPrefs.GetInt ("EVERYPLAY", 1, true));
		options.btnBackOptions ();
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
		// Read from the save, not from GameSave.instance, so these asserts prove that leaving
		// Options saved the choices.
		GameSave saved = GameSave.load ();
		Assert.Equal (0, saved.qualityLevel);
		Assert.False (saved.hasSound);
	}

	[Fact]
	public void OptionsShowTheSavedChoicesAndTheLanguageOverARestart ()
	{
		StartGame ();
		Screen ().btnOptions ();
		Screen ().btnBest ();
		Screen ().btnSFXOff ();
		Screen ().btnLanuageRight ();
		Screen ().btnBackOptions ();
		Scene.Restart ();
		// Restart rebuilt the scene, so level 8 can only come from the save.
		Assert.Equal (8, QualitySettings.GetQualityLevel ());
		Assert.Equal ("English", LocalizationManager.CurrentLanguage);
		Screen ().btnOptions ();
		Assert.Equal ("btnyellowsquare", SpriteOf ("btnQuality2"));
		Assert.Equal ("btnyellowsquare", SpriteOf ("btnSFXoff"));
		// Music was never switched off here, so its On button stays the highlighted one.
		Assert.Equal ("btnyellowsquare", SpriteOf ("btnMusicOn"));
	}

	/// <summary>
	/// From the title into a running training fight. A frame runs before btnSelect, as in every
	/// other test that reaches the select screen.
	/// </summary>
	static void Training ()
	{
		Screen ().btnTraining ();
		Scene.Run (1);
		Screen ().btnSelect ();
	}

	[Fact]
	public void FightMusicPlaysOnlyWithMusicOnAndStopsOnQuit ()
	{
		StartGame ();
		Screen ().btnOptions ();
		Screen ().btnMusicOff ();
		Screen ().btnBackOptions ();
		Training ();
		// The music-off choice carries into the fight.
		Assert.False (Common.music.isPlaying);
		Screen ().btnQuit ();
		Screen ().btnOptions ();
		Screen ().btnMusicOn ();
		Screen ().btnBackOptions ();
		Training ();
		Assert.True (Common.music.isPlaying);
		Assert.Equal ("music1", Common.music.clip.name);
		Screen ().btnQuit ();
		Assert.False (Common.music.isPlaying);
	}

	[Fact]
	public void BackFromAMissionSelectAfterTrainingGoesToTheWorldMap ()
	{
		StartGame ();
		// Unlocks up to mission 3 so its map button takes clicks.
		GameSave.instance.unlockedStageID [0] = 3;
		// training quit to the title, then a mission
		Training ();
		Screen ().btnQuit ();
		Screen ().btnPlay ();
		// Each mission button carries its own UICanvases, so the click goes to that component and
		// not to Screen().
		UI ("mission3").GetComponent<UICanvases> ().clickMission ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnBackSelect ();
		Assert.Equal (GameUI.ST_WORLDMAP, GameUI.state);
		// training won, its result leads to the world map
		Screen ().btnBackStageSelect ();
		Training ();
		Scene.Run (31);
		// Enemies are knocked out by setting hp to 0. The frame after lets the game notice and
		// show the result.
		foreach (Character c in MapManager.rootRoom.GetComponentsInChildren<Character> ())
			if (c != Character.player)
				c.hp = 0;
		Scene.Run (1);
		Screen ().btnOKStageClear ();
		// Clearing training resets isTraining, so the mission after it still backs out to the
		// world map.
		Assert.False (GameUI.isTraining);
		UI ("mission3").GetComponent<UICanvases> ().clickMission ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnBackSelect ();
		Assert.Equal (GameUI.ST_WORLDMAP, GameUI.state);
	}

	[Fact]
	public void TitleDraftChecksCoinsAndPlayGoesToSelect ()
	{
		StartGame ();
		Assert.NotNull (GameUI.objUI.GetComponent<UICanvases> ());
		Screen ().btnDraft ();
		// A fresh save cannot pay for a draft.
		Assert.True (UI ("popupwhoops").activeSelf);
		Assert.Equal ("buyCharWhoops", GameUI.msgBoxStatus);
		Screen ().btnCharBuyCancel ();
		// The popup closes on the next frame, not inside the handler.
		Scene.Run (1);
		Assert.False (UI ("popupwhoops").activeSelf);

		GameSave.instance.myCoin = 1000;
		int cost = GameUI.getDraftCost ();
		Screen ().btnDraft ();
		Assert.Equal (GameUI.ST_DRAFT, GameUI.state);
		Assert.Equal (1000 - cost, GameSave.instance.myCoin);
		// One draft moves exactly one character to status 1.
		Assert.Equal (1, Array.FindAll (GameSave.instance.charStatus, s => s == 1).Length);
		Assert.NotEqual ("", TextOf ("txtCharName"));
		// Every draft raises the next cost.
		Assert.True (GameUI.getDraftCost () > cost);

		Screen ().btnOKStageClear ();
		Screen ().btnBackStageSelect ();
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
		Screen ().btnPlay ();
		Assert.Equal (GameUI.ST_SELECT, GameUI.state);
		Assert.Equal (1, GameUI.mapID);
		// The first Play is counted and saved.
		Assert.Equal (1, GameSave.load ().playCount);
	}

	[Fact]
	public void CharSelectBuysWithCoinsOrShowsWhoopsThenSelectStartsTheStory ()
	{
		StartGame ();
		Screen ().btnPlay ();
		Scene.Run (1);
		// Jimothy is the default model, and "(Clone)" comes from instantiating it.
		Assert.Equal ("charjimothy(Clone)", GameUI.objBG.transform.Find ("charselectmodel").GetChild (0).name);
		int louise = CharID ("charlouise");
		// Status 1 is a character that can be bought, 2 is owned and 3 is on trial.
		GameSave.instance.charStatus [louise] = 1;
		// 150 is below the price of 200, so the confirm shows whoops and the status stays 1.
		GameSave.instance.myCoin = 150;
		Screen ().btnChar ("louise");
		Assert.Equal ("buyChar?", GameUI.msgBoxStatus);
		Assert.Equal ("LOUISE", TextOf ("charinfo/txtCharName"));
		Screen ().btnCharBuy ();
		Scene.Run (1);
		Assert.True (UI ("popupbuy").activeSelf);
		Assert.Equal ("200", TextOf ("popupbuy/txtCost"));
		Screen ().btnCharsBuyConfirm ();
		Scene.Run (1);
		Assert.True (UI ("popupwhoops").activeSelf);
		Assert.Equal (1, GameSave.instance.charStatus [louise]);
		Screen ().btnCharBuyCancel ();
		Scene.Run (1);
		Assert.False (UI ("popupwhoops").activeSelf);

		GameSave.instance.myCoin = 500;
		Screen ().btnCharBuy ();
		Scene.Run (1);
		Screen ().btnCharsBuyConfirm ();
		Scene.Run (1);
		// 500 - 200 = 300.
		Assert.Equal (300, GameSave.instance.myCoin);
		Assert.Equal (2, GameSave.instance.charStatus [louise]);
		// A bought character goes to the front of the equip list.
		Assert.Equal ("charlouise", GameSave.instance.equipListChar [0]);
		Assert.False (UI ("popupbuy").activeSelf);
		Assert.Equal (2, GameSave.load ().charStatus [louise]);

		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_STORY0, GameUI.state);
		Assert.Equal (louise, GameUI.mySkinID);
		Assert.True (GameUI.GetInstance ().uiLetterBox.activeSelf);
		// No errors were recorded while the frames ran.
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void OutfitsAndWeaponsAreBoughtWithCoins ()
	{
		StartGame ();
		GameSave.instance.myCoin = 1000;
		Screen ().btnOutfits ();
		Screen ().btnOutfitHover (1);
		// Outfit 1 costs 600, so 1000 - 600 leaves 400.
		Assert.Equal ("600", TextOf ("btnBuy/txtBtnBuy"));
		Assert.Equal (GameUI.getOutfitName (1), TextOf ("txtInfo (1)"));
		Assert.Equal ("buyOutfit?", GameUI.msgBoxStatus);
		Screen ().btnOutfitsBuy ();
		Scene.Run (1);
		Screen ().btnOutfitsBuyConfirm ();
		Scene.Run (1);
		Assert.True (GameSave.instance.hasOutfit [1]);
		Assert.Equal (1, GameSave.instance.myOutfitID);
		Assert.Equal (400, GameSave.instance.myCoin);
		Assert.False (UI ("btnBuy").activeSelf);
		Assert.NotNull (GameUI.objBG.transform.Find ("charjimothy"));

		Screen ().btnBackOutfits ();
		// what was bought is in the save with the coins spent
		Scene.Restart ();
		Assert.True (GameSave.instance.hasOutfit [1]);
		Assert.Equal (1, GameSave.instance.myOutfitID);
		Assert.Equal (400, GameSave.instance.myCoin);
		Screen ().btnWeapons ();
		// Weapon 2 needs gang level 3. With level 2 it cannot be bought, as the end of
		// WeaponStopsAtMaxLevel shows.
		GameSave.instance.myLevel = 3;
		Screen ().btnWeapon (2);
		Assert.Equal ("Shield", TextOf ("txtWeaponName"));
		Assert.Equal (GameUI.getWeaponDescription (2), TextOf ("txtInfo"));
		Assert.Equal ("400", TextOf ("btnBuy/txtBtnBuy"));
		Assert.NotNull (GameUI.objBG.transform.Find ("weaponParent/weapon"));
		Screen ().btnWeaponsBuy ();
		Scene.Run (1);
		Screen ().btnWeaponsBuyConfirm ();
		Scene.Run (1);
		Assert.Equal (2, GameSave.instance.weaponLevel [2]);
		// 400 - 400 = 0. The next level costs 800.
		Assert.Equal (0, GameSave.instance.myCoin);
		Assert.Equal ("800", TextOf ("btnBuy/txtBtnBuy"));
		// too few coins for the next level: the whoops popup, nothing taken
		Screen ().btnWeaponsBuy ();
		Scene.Run (1);
		Screen ().btnWeaponsBuyConfirm ();
		Scene.Run (1);
		Assert.True (UI ("popupwhoops").activeSelf);
		Assert.Equal (2, GameSave.instance.weaponLevel [2]);
		Scene.Restart ();
		// Both the spent coins and the level survive the restart.
		Assert.Equal (0, GameSave.instance.myCoin);
		Assert.Equal (2, GameSave.instance.weaponLevel [2]);
	}

	[Fact]
	public void AnOutfitOnlyTriedOnIsNotWornIntoTheFight ()
	{
		StartGame ();
		GameSave.instance.unlockedStageID [0] = 2;
		Screen ().btnOutfits ();
		Screen ().btnOutfitHover (2);
		// Wear sets myOutfitID without buying.
		Screen ().btnOutfitsWear ();
		Assert.Equal (2, GameSave.instance.myOutfitID);
		Screen ().btnBackOutfits ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		// -1 means no outfit for slot 0, because outfit 2 is not owned.
		Assert.Equal (-1, GameUI.teamOutfit [0]);
	}

	[Fact]
	public void WorldMapMissionStageSelectAndFight ()
	{
		StartGame ();
		GameSave.instance.unlockedStageID [0] = 3;
		Screen ().btnPlay ();
		Assert.Equal (GameUI.ST_WORLDMAP, GameUI.state);
		UI ("mission3").GetComponent<UICanvases> ().clickMission ();
		Assert.Equal (GameUI.ST_WORLDMAPOVERLAY, GameUI.state);
		Assert.Equal (3, GameUI.currentMission.missionID);
		Screen ().btnStageSelect (2);
		Assert.Equal (2, GameUI.stageID);
		Screen ().btnBackWorldMapOverlay ();
		Assert.Equal (GameUI.ST_WORLDMAP, GameUI.state);
		UI ("mission3").GetComponent<UICanvases> ().clickMission ();
		Screen ().btnWorldMapOverlayFight ();
		Assert.Equal (GameUI.ST_SELECT, GameUI.state);
		Scene.Run (1);
		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Assert.Equal (3, GameUI.mapID);
		Player player = Character.player;
		Assert.True (player.isHuman);
		Assert.True (GameUI.playerList.Contains (player));
		// The player appears at the camera bound's spawn point, inside the room.
		Assert.Equal (CameraBound.current.spawnBound.transform.position, player.transform.position);
		Assert.True (player.transform.IsChildOf (MapManager.rootRoom.transform));
		// 60 frames with enemies alive keep the fight in READY.
		Scene.Run (60);
		Assert.Equal (GameUI.ST_READY, GameUI.state);

		// no enemies left: the reward, the next stage, a draft
		foreach (Character c in MapManager.rootRoom.GetComponentsInChildren<Character> ())
			if (c != player)
				c.hp = 0;
		Scene.Run (1);
		Assert.Equal (GameUI.ST_RESULT, GameUI.state);
		// The save started with 0 coins, so the coins equal the mission's reward.
		Assert.Equal (new Mission (3).reward, GameSave.instance.myCoin);
		// Clearing mission 3 unlocks 4, and the save already holds it.
		Assert.Equal (4, GameSave.load ().unlockedStageID [0]);
		Assert.Equal (4, GameUI.missionCampaign.missionID);
		Screen ().btnOKStageClear ();
		Assert.Equal (GameUI.ST_DRAFT, GameUI.state);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void InGamePauseContinueThroughAnAdAndQuit ()
	{
		StartGame ();
		Screen ().btnTraining ();
		Scene.Run (1);
		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		// Training always runs on map 25.
		Assert.Equal (25, GameUI.mapID);
		GameObject room = MapManager.rootRoom;
		Scene.Run (40);
		Screen ().btnPause ();
		// Pause freezes the game through timeScale 0.
		Assert.Equal (0, Time.timeScale);
		// The training pause menu hides btnChange.
		Assert.False (GameUI.objPauseMenu.transform.Find ("btnChange").gameObject.activeSelf);
		Screen ().btnResume ();
		Assert.Equal (1, Time.timeScale);

		// the player is down: the continue question, no continue left, one earned through an ad
		Player first = Character.player;
		first.hp = 0;
		Scene.Run (2);
		Assert.Equal ("continueWait", GameUI.msgBoxStatus);
		Assert.True (UI ("popupcontinue").activeSelf);
		// The continue question freezes time as well.
		Assert.Equal (0, Time.timeScale);
		Screen ().btnContinue ();
		Scene.Run (1);
		// A fresh save has no continues, so Continue shows whoops.
		Assert.True (UI ("popupwhoops").activeSelf);
		Screen ().btnEarnContinue ();
		Scene.Run (2);
		Assert.NotEqual (first, Character.player);
		Assert.True (Character.player.hp > 0);
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		// The continue earned through the ad is spent at once, leaving 0.
		Assert.Equal (0, GameSave.instance.continueCount);
		Assert.Equal ("", GameUI.msgBoxStatus);

		Character.player.hp = 0;
		Scene.Run (1);
		Screen ().btnDontContinue ();
		Scene.Run (1);
		Assert.Equal (GameUI.ST_GAMEOVER, GameUI.state);
		Screen ().btnQuit ();
		Scene.Run (1);
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
		// A destroyed UnityEngine.Object compares as false, so quitting destroyed the fight's
		// room.
		Assert.False (room);
		Assert.Empty (PlayerLoop.errors);
	}

	// the lobby's rumble: only the first regular spawner fights; arcade: all of them
	[Fact]
	public void RumbleFightsOneSpawnerAndArcadeAll ()
	{
		StartGame ();
		int[] counts = new int[2];
		for (int i = 0; i < 2; i++) {
			Screen ().btnMulti ();
			Scene.Run (1);
			Screen ().btnSelect ();
			if (i == 0) {
				Screen ().btnMultiRumble ();
			} else {
				Screen ().btnMultiArcade ();
			}
			Scene.Run (2);
			// Minus one for the player.
			counts [i] = MapManager.rootRoom.GetComponentsInChildren<Character> ().Length - 1;
			Screen ().btnQuit ();
			Scene.Run (1);
		}
		Assert.Equal (new[] { 1, 3 }, counts);
	}

	[Fact]
	public void StoreEarnsCoinsThroughAnAdAndGoesBack ()
	{
		StartGame ();
		Screen ().btnStore ();
		Assert.Equal (GameUI.ST_STORE, GameUI.state);
		// Compared against the count before the press, so only this press is counted.
		int shown = UnityEngine.Advertisements.Advertisement.shownCount;
		Screen ().btnEarnCoins ();
		Assert.Equal (shown + 1, UnityEngine.Advertisements.Advertisement.shownCount);
		// One ad gives 200 coins to a fresh save, and the save holds them.
		Assert.Equal (200, GameSave.instance.myCoin);
		Assert.Equal (200, GameSave.load ().myCoin);
		Screen ().btnBackStore ();
		Assert.Equal (GameUI.ST_TITLE, GameUI.state);
	}

	/// <summary>
	/// Five taps on the secret button open the redeem popup. secretTapCount starts at 0 after a
	/// restart.
	/// </summary>
	static void Redeem (string code)
	{
		bool answered = false;
		// The reply is seen through a log line starting with "request ".
		Application.LogCallback done = (line, trace, type) => answered |= line.StartsWith ("request ");
		Application.logMessageReceived += done;
		for (int i = 0; i < 5; i++)
			Screen ().btnSecret ();
		Scene.Run (1);
		Assert.True (UI ("popupredeem").activeSelf);
		UI ("popupredeem/inputText").GetComponent<Text> ().text = code;
		Screen ().btnPopupRedeemOK ();
		// The request goes to a real local server, so frames keep running with 5 ms sleeps, up to
		// 500 rounds, until the reply arrives.
		for (int i = 0; i < 500 && !answered; i++) {
			Scene.Run (1);
			Thread.Sleep (5);
		}
		// The handler is removed before the assert so a failed wait does not leave it attached.
		Application.logMessageReceived -= done;
		Assert.True (answered);
	}

	[Fact]
	public void RedeemGrantsCoinsForAKnownCodeAndNothingForAnUnknownOne ()
	{
		using (CouponServer server = new CouponServer ()) {
			server.Start ();
			// The coupon host must be pointed at the local server before the game starts.
			UnityEngine.Networking.UnityWebRequest.hostOverrides ["coupons.example"] = server.BaseAddress;
			StartGame ();
			Redeem ("COINS1000");
			Assert.False (UI ("popupredeem").activeSelf);
			Assert.Equal (1000, GameSave.instance.myCoin);
			Assert.Equal (1000, GameSave.load ().myCoin);
			Redeem ("NOSUCHCODE");
			// An unknown code changes nothing.
			Assert.Equal (1000, GameSave.instance.myCoin);
		}
	}

	// --- the rules

	[Fact]
	public void StarBudgetDropsTheLastEquippedCharacters ()
	{
		StartGame ();
		GameSave.instance.unlockedStageID [0] = 6;
		GameSave.instance.myLevel = 1;
		GameSave.instance.charStatus [CharID ("charlouise")] = 2;
		GameSave.instance.charStatus [CharID ("chareagle")] = 2;
		Screen ().btnPlay ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		// With level 1 and stage 6 unlocked, the budget is 5 stars.
		Assert.Equal (5, GameUI.getMaxStarCount ());
		Screen ().btnChar ("louise");
		// A chosen character goes to the front of the list. Louise and jimothy together make 3
		// stars.
		Assert.Equal (new[] { "charlouise", "charjimothy" }, GameSave.instance.equipListChar.ToArray ());
		Assert.Equal (3, GameUI.equippedStarCount);
		Screen ().btnChar ("eagle");
		// Adding eagle reaches 5 stars, so jimothy is dropped from the end to stay within budget.
		Assert.Equal (new[] { "chareagle", "charlouise" }, GameSave.instance.equipListChar.ToArray ());
		Assert.Equal (5, GameUI.equippedStarCount);
		// Choosing an equipped character again takes it off.
		Screen ().btnChar ("eagle");
		Assert.Equal (new[] { "charlouise" }, GameSave.instance.equipListChar.ToArray ());
	}

	[Fact]
	public void ABoughtCharacterIsEquippedWithinTheStarBudget ()
	{
		StartGame ();
		// btnCharPurchase needs a Purchaser in the scene.
		Scene.Add<Purchaser> ("purchaser");
		GameSave.instance.unlockedStageID [0] = 6;
		GameSave.instance.charStatus [CharID ("charlouise")] = 2;
		GameSave.instance.charStatus [CharID ("chareagle")] = 2;
		Screen ().btnPlay ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnChar ("louise");
		Screen ().btnChar ("eagle");
		Screen ().btnChar ("raven");
		Screen ().btnCharPurchase ();
		Scene.Run (1);
		Screen ().btnConfirmPurchaseChar ();
		Scene.Run (2);
		Assert.Equal (2, GameSave.instance.charStatus [CharID ("charraven")]);
		// Raven alone is left equipped at 3 stars. It is read back from the save.
		Assert.Equal (new[] { "charraven" }, GameSave.load ().equipListChar.ToArray ());
		Assert.Equal (3, GameUI.equippedStarCount);
	}

	[Fact]
	public void AnExpiredTrialNeverFightsAgain ()
	{
		StartGame ();
		int louise = CharID ("charlouise");
		GameSave.instance.unlockedStageID [0] = 2;
		// A trial with one try left.
		GameSave.instance.charStatus [louise] = 3;
		GameSave.instance.charTryCount [louise] = 1;
		Screen ().btnPlay ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnChar ("louise");
		Screen ().btnSelect ();
		// The last try still fights as louise.
		Assert.Equal (louise, GameUI.mySkinID);
		Screen ().btnQuit ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnSelect ();
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		// With no tries left, the next fight falls back to jimothy.
		Assert.Equal (CharID ("charjimothy"), GameUI.mySkinID);
		Assert.Equal (0, GameSave.instance.charTryCount [louise]);
		// a save that still lists it: a restart takes it off
		GameSave.instance.equipListChar.Insert (0, "charlouise");
		// Writes the stale list to the save before the restart reads it.
		GameUI.saveRecord ();
		Scene.Restart ();
		Assert.DoesNotContain ("charlouise", GameSave.instance.equipListChar);
	}

	[Fact]
	public void TrialStartsBehindAnAdEachPlayUsesATryAndExpiredShowsThePopup ()
	{
		StartGame ();
		Screen ().btnPlay ();
		Scene.Run (1);
		int louise = CharID ("charlouise");
		Screen ().btnChar ("louise");
		Assert.Equal ("tryChar?", GameUI.msgBoxStatus);
		Screen ().btnCharTry ();
		Scene.Run (1);
		Assert.True (UI ("popuptry").activeSelf);
		Screen ().btnCharsTryConfirm ();
		Scene.Run (1);
		Assert.Equal (3, GameSave.instance.charStatus [louise]);
		Assert.Equal (3, GameSave.instance.charTryCount [louise]);
		Assert.Equal ("charlouise", GameSave.instance.equipListChar [0]);
		Assert.False (UI ("popuptry").activeSelf);

		// Left with one try so this play uses the last one.
		GameSave.instance.charTryCount [louise] = 1;
		Screen ().btnSelect ();
		Scene.Run (1);
		UICanvases.isPressOK = true;
		Scene.Run (1);
		Assert.Equal (GameUI.ST_READY, GameUI.state);
		Assert.Equal (0, GameSave.instance.charTryCount [louise]);

		Screen ().btnQuit ();
		Screen ().btnWorldMapOverlayFight ();
		Scene.Run (1);
		Screen ().btnChar ("louise");
		Assert.True (UI ("popupexpired").activeSelf);
		// An expired trial offers the purchase instead of equipping.
		Assert.Equal ("purchaseChar", GameUI.msgBoxStatus);
		Assert.DoesNotContain ("charlouise", GameSave.instance.equipListChar);
		Scene.Run (1);
		Screen ().btnCancelPurchaseChar ();
		Scene.Run (1);
		Assert.False (UI ("popupexpired").activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void WeaponStopsAtMaxLevel ()
	{
		StartGame ();
		GameSave.instance.myCoin = 10000;
		GameSave.instance.myLevel = 2;
		GameSave.instance.weaponLevel [1] = GameUI.MAX_WEAPON_LV;
		Screen ().btnWeapons ();
		Screen ().btnWeapon (1);
		Assert.False (UI ("btnBuy").activeSelf);
		Screen ().btnWeaponsBuyConfirm ();
		Scene.Run (1);
		Assert.Equal (GameUI.MAX_WEAPON_LV, GameSave.instance.weaponLevel [1]);
		Assert.Equal (10000, GameSave.instance.myCoin);
		// a weapon above the gang level cannot be bought
		Screen ().btnWeapon (2);
		Assert.False (UI ("btnBuy").activeSelf);
	}
}
