using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreTests
{
	// the scene the store runs in: roster, UI, a fresh record, an uninitialised store; Purchaser started unless asked not to
	static Purchaser StartStore (bool start = true)
	{
		// Statics are cleared by hand because they outlive each test.
		Scene.Reset ();
		AndroidJavaObject.Reset ();
		Purchaser.m_StoreController = null;
		GameUI.uiPopupActive = null;
		GameUI.hasPromoted = false;
		GameUI.hasPurchased = false;
		Scene.Add<MapManager> ("map");
		Scene.Add<GameUI> ("ui");
		// A new GameSave with no file, so the record starts empty.
		GameSave.instance = new GameSave ();
		Purchaser purchaser = Scene.Add<Purchaser> ("purchaser");
		if (start) {
			// The first frame runs Purchaser's start, which creates m_StoreController.
			Scene.Run (1);
		}
		// Cleared so each test sees only the status its own calls set.
		GameUI.msgBoxStatus = "";
		return purchaser;
	}

	static PurchaseEventArgs Args (string id, string receipt)
	{
		return new PurchaseEventArgs (new Product (new ProductDefinition (id, ProductType.Consumable), receipt));
	}

	static GameObject MessagePopup ()
	{
		return GameObject.Find ("uimessage(Clone)");
	}

	static int OwnedCount ()
	{
		int n = 0;
		foreach (int s in GameSave.instance.charStatus) {
			// Status 2 means owned.
			n += s == 2 ? 1 : 0;
		}
		return n;
	}

	[Fact]
	public void StartRegistersTheRosterAndBuyingACharacterOwnsAndEquipsIt ()
	{
		Purchaser purchaser = StartStore ();
		int id = GameUI.getCharID ("charraven");
		Assert.Equal ("bootclubraven", Purchaser.kProductIDChar [id]);
		// Slot 0 sells under a renamed product ID.
		Assert.Equal ("bootclubeagle2", Purchaser.kProductIDChar [0]);
		Assert.NotNull (Purchaser.m_StoreController.products.WithID ("bootclubraven"));
		Assert.Equal (ProductType.Consumable, Purchaser.m_StoreController.products.WithID ("bootclubcontinue").definition.type);

		GameUI.showLoading ();
		Assert.NotNull (GameObject.Find ("uiLoading(Clone)"));
		// The purchase completes inside the call. The loading overlay goes away on the next frame.
		purchaser.BuyProductID (Purchaser.kProductIDChar [id]);
		Assert.Equal (2, GameSave.instance.charStatus [id]);
		Assert.Equal ("charraven", GameSave.instance.equipListChar [0]);
		Scene.Run (1);
		Assert.Null (GameObject.Find ("uiLoading(Clone)"));
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void PromotionButtonsBuyThePacksAndCloseThePopup ()
	{
		StartStore ();
		GameUI.setState (GameUI.ST_SELECT);
		GameObject popup = GameUI.uiPopupActive;
		Assert.Equal (GameUI.objUI.transform, popup.transform.parent);
		popup.GetComponent<UICanvases> ().btnAllChars ();
		// The all-characters pack owns every character.
		Assert.Equal (GameSave.MAX_CHAR, OwnedCount ());
		Scene.Run (1);
		// The popup is destroyed one frame after the purchase.
		Assert.False (popup);
		// once bought, a new run's select shows it no more
		GameUI.hasPromoted = false;
		GameUI.setState (GameUI.ST_SELECT);
		Assert.False (GameUI.uiPopupActive);

		popup = Scene.View ("uipromoteIAP");
		GameUI.uiPopupActive = popup;
		popup.GetComponent<UICanvases> ().btnPremium ();
		Assert.True (GameSave.instance.hasPremiumPack);
		// 0 + 10000 coins.
		Assert.Equal (10000, GameSave.instance.myCoin);
		Scene.Run (1);
		Assert.False (popup);
		// a non-consumable comes back on restore: the pack gives its coins once
		GameUI.GetInstance ().unlockPremiumPack ();
		Assert.Equal (10000, GameSave.instance.myCoin);
	}

	[Fact]
	public void AFailedPurchaseShowsTheFailedPopup ()
	{
		Purchaser purchaser = StartStore ();
		// third-party pay: the channel answers through the purchaser's payCallBack
		PurchaseAndroid.getInstance ().purchaseThird (2, purchaser.gameObject.name, purchaser.PurchaseSuccess, purchaser.PurchaseFailed);
		// The channel reports failure with the string "Failed".
		purchaser.payCallBack ("Failed");
		GameObject popup = MessagePopup ();
		Assert.True (popup.transform.Find ("TextFailed").gameObject.activeSelf);
		Assert.False (popup.transform.Find ("message").gameObject.activeSelf);
		Assert.Equal ("buyCharCancel", GameUI.msgBoxStatus);

		// the IAP store declines (it answers unpaid): the localised message, the failed label, nothing granted
		UnityEngine.Object.Destroy (popup);
		Scene.Run (1);
		GameUI.msgBoxStatus = "confirmPurchaseWait";
		Purchaser.m_StoreController.InitiatePurchase ("bootclubpremiumpack");
		Assert.Equal ("", GameUI.msgBoxStatus);
		Assert.True (MessagePopup ().transform.Find ("TextFailed").gameObject.activeSelf);
		Assert.Equal (0, GameSave.instance.myCoin);

		// a duplicate transaction shows nothing
		UnityEngine.Object.Destroy (MessagePopup ());
		Scene.Run (1);
		purchaser.OnPurchaseFailed (Purchaser.m_StoreController.products.WithID ("bootclubcontinue"), PurchaseFailureReason.DuplicateTransaction);
		Assert.Equal ("continueWhoopsCancel", GameUI.msgBoxStatus);
		Assert.Null (MessagePopup ());
	}

	[Fact]
	public void ProcessPurchaseGrantsOnlyAKnownProductWithAValidReceipt ()
	{
		Purchaser purchaser = StartStore ();
		// Off Apple a null receipt is accepted. 20 continues come from a zero start.
		Assert.Equal (PurchaseProcessingResult.Complete, purchaser.ProcessPurchase (Args ("bootclubcontinue", null)));
		Assert.Equal (20, GameSave.instance.continueCount);
		Assert.Equal ("continue?", GameUI.msgBoxStatus);

		// a character sold under a renamed product ID is the roster's character at that place
		purchaser.ProcessPurchase (Args ("bootclublouise2", null));
		Assert.Equal (2, GameSave.instance.charStatus [1]);
		Assert.Equal (MapManager.GetInstance ().charList [1].name, GameSave.instance.equipListChar [0]);

		int owned = OwnedCount ();
		purchaser.ProcessPurchase (Args ("bootclubunknown", null));
		Assert.Equal (20, GameSave.instance.continueCount);
		Assert.Equal (owned, OwnedCount ());
		Assert.Equal (0, GameSave.instance.myCoin);

		// on Apple the receipt is checked, and the validator refuses it
		Application.platform = RuntimePlatform.IPhonePlayer;
		purchaser.ProcessPurchase (Args ("bootclubcontinue", "{\"Store\":\"AppleAppStore\"}"));
		Assert.Equal (20, GameSave.instance.continueCount);
	}

	[Fact]
	public void RestoreBeforeInitialisationShowsConnectionLostAndOnAppleAsksTheStore ()
	{
		Purchaser purchaser = StartStore (false);
		purchaser.RestorePurchases ();
		GameObject popup = MessagePopup ();
		// Before initialisation the message is the localised "CONNECTION LOST".
		Assert.Equal (I2.Loc.ScriptLocalization.Get ("CONNECTION LOST"), popup.transform.Find ("message").GetComponent<TMPro.TextMeshProUGUI> ().text);
		Assert.True (popup.transform.Find ("TextSuccess").gameObject.activeSelf);

		Scene.Run (1);
		Application.platform = RuntimePlatform.IPhonePlayer;
		List<string> logs = new List<string> ();
		Application.LogCallback log = (text, stack, type) => logs.Add (text);
		Application.logMessageReceived += log;
		purchaser.RestorePurchases ();
		Application.logMessageReceived -= log;
		// On Apple the restore reaches the store and logs its answer.
		Assert.Contains (logs, l => l.StartsWith ("RestorePurchases continuing: True"));
	}

	[Fact]
	public void UserInfoShowsTheChannelNameAndCachesTheAvatar ()
	{
		Scene.Reset ();
		AndroidJavaObject.Reset ();
		string png = Path.Combine (Path.GetTempPath (), "avatar-" + Guid.NewGuid () + ".png");
		// A 3×2 PNG, so the width later proves which image loaded.
		File.WriteAllBytes (png, new Texture2D (3, 2).EncodeToPNG ());
		string url = "file://" + png;
		AndroidJavaObject.SetAnswer ("getUserName", "Kim");
		AndroidJavaObject.SetAnswer ("getImageData", url);

		UserInfo info = Scene.View ("uiUserInfo").GetComponent<UserInfo> ();
		Scene.Run (3);
		Assert.Equal ("Kim", info.txtUserName.text);
		Assert.True (info.txtUserName.gameObject.activeSelf);
		Assert.Equal ("Kim", PhotonNetwork.playerName);
		// The cache file is named by a stable hash of the URL, so later runs find it.
		string cached = info.path + Common.StableHash (url);
		Assert.Equal (File.ReadAllBytes (png), File.ReadAllBytes (cached));
		Assert.Equal (3, info.imgUser.sprite.texture.width);
		File.Delete (png);
		File.Delete (cached);
		// a failed download is not cached: the next run tries again
		Scene.View ("uiUserInfo");
		Scene.Run (3);
		Assert.False (File.Exists (cached));

		// an earlier run cached this URL's avatar (the file name is the same in every run): it loads from there, nothing is downloaded
		string earlier = info.path + "-849398561";
		File.WriteAllBytes (earlier, new Texture2D (4, 5).EncodeToPNG ());
		AndroidJavaObject.SetAnswer ("getImageData", "http://avatars.example/kim.png");
		UserInfo again = Scene.View ("uiUserInfo").GetComponent<UserInfo> ();
		Scene.Run (3);
		Assert.True (again.imgUser.gameObject.activeSelf);
		// Height 5 proves the cached file was used and not a download.
		Assert.Equal (5, again.imgUser.sprite.texture.height);
		File.Delete (earlier);

		// nothing from the channel: both stay hidden
		AndroidJavaObject.Reset ();
		UserInfo none = Scene.View ("uiUserInfo").GetComponent<UserInfo> ();
		Scene.Run (1);
		Assert.False (none.txtUserName.gameObject.activeSelf);
		Assert.False (none.imgUser.gameObject.activeSelf);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void PromotionPopupFadesInThenClosesAndDestroysItself ()
	{
		StartStore ();
		GameUI.setState (GameUI.ST_SELECT);
		GameObject overlay = new GameObject ("overlay");
		GameUI.objOverlay = overlay;
		GameObject popup = GameUI.uiPopupActive;
		CanvasGroup group = popup.GetComponent<CanvasGroup> ();
		// After 13 frames the fade is about halfway. By frame 28 it is full.
		Scene.Run (13);
		Assert.InRange (group.alpha, 0.4f, 0.6f);
		Scene.Run (15);
		Assert.True (group.alpha >= 1f);

		popup.GetComponent<uipromoteIAP> ().close ();
		Scene.Run (13);
		Assert.InRange (group.alpha, 0.4f, 0.6f);
		// Up to 20 frames for the fade-out to finish and destroy the popup.
		for (int i = 0; i < 20 && popup; i++) {
			Scene.Run (1);
		}
		Assert.False (popup);
		Assert.Null (GameUI.uiPopupActive);
		Assert.False (overlay.activeSelf);
		Assert.Equal (GameUI.ST_SELECT, GameUI.state);
		Assert.True (GameUI.stateFrame <= 1);
		Assert.Empty (PlayerLoop.errors);
	}

	[Fact]
	public void ChannelBridgeCallsTheSdkWithItsArgumentsAndReadsItsAnswers ()
	{
		AndroidJavaObject.Reset ();
		PurchaseAndroid pa = PurchaseAndroid.getInstance ();
		AndroidJavaObject.SetAnswer ("showAboutGame", 1);
		AndroidJavaObject.SetAnswer ("getTanChuangState", 1);
		Assert.True (pa.getShowAboutState ());
		Assert.False (pa.getShowMoreGameState ());
		Assert.False (pa.getLoginState ());
		// Only the call is checked here, not its result.
		pa.getTanChuangState ();
		Assert.Equal ("NoTip", pa.getVersonName ());
		pa.getOnLineState ();
		// Online state stays false until the SDK answers 1.
		Assert.False (PurchaseAndroid.m_onLineState);
		AndroidJavaObject.SetAnswer ("getOnLineState", 1);
		pa.getOnLineState ();
		Assert.True (PurchaseAndroid.m_onLineState);

		AndroidJavaObject.Calls.Clear ();
		pa.ExchageCode ("purchaser", "onCode", "CODE7");
		pa.SendEevent (3, "stage1");
		pa.ShowBanner (true);
		pa.LoginOut ();
		List<AndroidJavaObject.JavaCall> calls = AndroidJavaObject.Calls;
		// Every bridge call fetches MUtils through getInstance first, so calls come in pairs and
		// the SDK's arguments sit at the odd indexes.
		Assert.Equal (new[] { "getInstance", "NewRequestExchangeCode", "getInstance", "sendUmengEvent", "getInstance", "ShowBanner", "getInstance", "logout" }, calls.ConvertAll (c => c.method));
		Assert.All (calls, c => Assert.Equal ("com.csharp.message.MUtils", c.className));
		Assert.Equal (new object[] { "purchaser", "onCode", "CODE7" }, calls [1].args);
		// SendEevent pads its call with two empty strings.
		Assert.Equal (new object[] { 3, "stage1", "", "" }, calls [3].args);
		Assert.Equal (new object[] { true }, calls [5].args);
	}
}
