using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.IO;
using I2.Loc;
using Security;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;


public class UICanvases : MonoBehaviour
{
	public GameObject[] skillType;
	public GameObject[] playerDisplay;
	public GameObject[] btnList;
	public Mission mission;
	public GameObject objCharSelect;

	string[] SentiWords = null;//==========敏感词Bad
	//list=============敏感词
	ArrayList m_list = new ArrayList();
	public GameObject m_minGanTip;

	void Start()
	{
		if (this.name.StartsWith ("uiMulti")) StartCoroutine (LoadWWW ());
		if (this.name.StartsWith("uiCharSelect") ) {
			if (GameSave.instance.equipListChar.Count <= 0) {
				GameSave.instance.equipListChar.Add ("charjimothy");
			}
			updateCharDisplay (GameSave.instance.equipListChar[0]);
		}
	}

	public void btnRateOK() {
		GameUI.doRate ();
		GameUI.removeOverlay ();
	}
	public void btnRateCancel() {
		GameUI.removeOverlay ();
	}

	public void btnSize1() {
		print ("btnSize1");
		GameUI.btnScale = 0.7f;
		Common.PlayForcedSound ("click1");
		this.transform.Find ("btnSize/btnSize1").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnSize/btnSize2").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
	}
	public void btnSize2() {
		print ("btnSize2");
		GameUI.btnScale = 1.0f;
		Common.PlayForcedSound ("click1");
		this.transform.Find ("btnSize/btnSize1").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnSize/btnSize2").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
	}

	public void btnLayout(int layoutID) {
		print ("btnLayout" + layoutID);
		GameUI.btnLayoutID = layoutID;
		Common.PlayForcedSound ("click1");

		for (int i = 0; i < 3; i++) {
			if (i == layoutID) {
				this.transform.Find ("btnLayout/btnLayout" + i).GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
			} else {
				this.transform.Find ("btnLayout/btnLayout" + i).GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
			}

		}
	}

	public void btnRestorePurchases() {
		print("btnRestorePurchases");
		Common.PlayForcedSound ("click1");
		Purchaser.GetInstance ().RestorePurchases();
	}
	public void btnMultiArcade() {
		GameUI.isRumble = false;
		GameSave.instance.mapRndID = Common.RndReal (1000);
		GameUI.setState(GameUI.ST_READY);
	}
	public void btnMultiRumble() {
		GameUI.isRumble = true;
		GameSave.instance.mapRndID = Common.RndReal (1000);
		GameUI.setState(GameUI.ST_READY);
	}
	public void btnBackMulti() {
		GameUI.setState(GameUI.ST_LEAVEGAMEMULTI);
		PhotonMenu.getInstance ().Disconnect ();
		Destroy(GameUI.objUI);
		Common.PlayForcedSound ("click1");
	}
//  总剧情
	public void btnComic(int storyID) {
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_STORY0 + storyID);
	}
	public void btnGarage() {
		Common.PlayForcedSound ("click1");
		GameUI.currentMission = GameUI.missionCampaign;
		GameUI.setState(GameUI.ST_WORLDMAPOVERLAY);
	}
	public void btnCancelPurchaseChar() {
		GameUI.CustomLog("cancelPurchaseChar");
		GameUI.msgBoxStatus = "cancelPurchaseChar";
	}
	public void btnConfirmPurchaseChar() {
		GameUI.CustomLog("confirmPurchaseChar");
		GameUI.msgBoxStatus = "confirmPurchaseChar";
	}
	public void btnEarn() {
		GameUI.CustomLog("earnContinue_inGame");
		GameUI.msgBoxStatus = "earn";
		Time.timeScale = 1;

	}
	public void btnEarnCoins() {
		GameUI.hasPurchased = true;
		GameUI.CustomLog ("earnCoins");
		print ("btnEarnCoins");
		GameUI.msgBoxStatus = "earnCoins";
		GameUI.GetInstance ().showAd ();
	}
	public void btnEarnContinue() {
		GameUI.hasPurchased = true;
		print ("btnEarnContinue");
		GameUI.CustomLog("earnContinue");
		GameUI.msgBoxStatus = "earn";
		GameUI.GetInstance ().showAd ();
	}

	public void btnPremium() {
		GameUI.hasPurchased = true;
		GameUI.CustomLog ("buyPremium");
		Purchaser.GetInstance().BuyProductID("bootclubpremiumpack");
		Debug.Log ("购买高级升级礼包");
	}
	public void btnAllChars() {
		GameUI.hasPurchased = true;
		GameUI.CustomLog ("btnAllChars");
		print ("btnAllChars");
		Purchaser.GetInstance().BuyProductID("bootcluballchars");
		Debug.Log ("购买所有角色。。。。。。。。。。。。");
	}

	public void btnContinue() {
		GameUI.CustomLog("btnContinue");
		Time.timeScale = 1;
		GameUI.msgBoxStatus = "continue";

	}
	public void btnContinueWhoopsCancel() {
		GameUI.CustomLog("btnContinueWhoopsCancel");
		Time.timeScale = 1;
		GameUI.msgBoxStatus = "continueWhoopsCancel";
	}
	public void btnStore() {
		GameUI.CustomLog("btnStore");
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_STORE);
	}
	public void btnDontContinue() {
		GameUI.CustomLog("btnDontContinue");
		Time.timeScale = 1;
		GameUI.msgBoxStatus = "dontContinue";
	}
	public void btnDraft() {
		if (GameSave.instance.myCoin < GameUI.getDraftCost ()) {
			GameUI.setOverlay(GameUI.objUI.transform.Find("popupwhoops").gameObject, "btnOK");
			GameUI.msgBoxStatus = "buyCharWhoops";
		} else {
			GameSave.instance.myCoin -= GameUI.getDraftCost ();
			GameUI.saveRecord ();
			GameUI.setState(GameUI.ST_DRAFT);
		}

	}

//===========语言列表
	public void btnLanguageLeft()
	{
		List<string> list = LocalizationManager.GetAllLanguages ();

		int selectedIndex = 0;
		for (int i = 0; i < list.Count; i++) {
			if (list [i] == LocalizationManager.CurrentLanguage) {
				selectedIndex = i;
				break;
			}
				
		}
		selectedIndex--;
		if (selectedIndex < 0) {
			selectedIndex = list.Count - 1;
		}

		LocalizationManager.CurrentLanguage = list [selectedIndex];
		GameObject.Find ("txtLanguage").GetComponent<Text> ().text = list [selectedIndex];
	}

	public void btnLanuageRight()
	{
		List<string> list = LocalizationManager.GetAllLanguages ();

		int selectedIndex = 0;
		for (int i = 0; i < list.Count; i++) {
			if (list [i] == LocalizationManager.CurrentLanguage) {
				selectedIndex = i;
				break;
			}

		}

		selectedIndex++;
		if (selectedIndex >= list.Count) {
			selectedIndex = 0;
		}

		LocalizationManager.CurrentLanguage = list [selectedIndex];
		GameObject.Find ("txtLanguage").GetComponent<Text> ().text = list [selectedIndex];

	}

	public void btnOKStageClear() {
		Destroy(GameUI.objUI);
		Destroy(GameUI.objBG);
		if (GameUI.hasDraft == true) {
			GameUI.setState(GameUI.ST_DRAFT);
		} else {
			GameUI.setState(GameUI.ST_WORLDMAP);
		}
	}

	public void btnFast() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnQuality0").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality1").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality2").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.qualityLevel = 0;
		QualitySettings.SetQualityLevel (6+GameSave.instance.qualityLevel,true);
		btnEveryPlayOff ();

	}
	public void btnGood() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnQuality0").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality1").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality2").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.qualityLevel = 1;
		QualitySettings.SetQualityLevel (6+GameSave.instance.qualityLevel,true);
	}
	public void btnBest() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnQuality0").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality1").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnQuality2").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.qualityLevel = 2;
		QualitySettings.SetQualityLevel (6+GameSave.instance.qualityLevel,true);
	}
	public void btnSFXOn() {

		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnSFXon").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnSFXoff").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.hasSound = true;
	}
	public void btnSFXOff() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}

		this.transform.Find ("btnSFXon").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnSFXoff").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.hasSound = false;
	}
	public void btnMusicOn() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnMusicOn").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnMusicOff").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.hasMusic = true;
	}
	public void btnMusicOff() {
		if (GameUI.stateFrame > 5) {
			Common.PlayForcedSound ("click1");
		}
		this.transform.Find ("btnMusicOn").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("btnMusicOff").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		Common.PlayForcedSound ("btnclick");
		GameSave.instance.hasMusic = false;
	}

	public void btnBackOptions() {
		Common.PlayForcedSound ("click1");
		Common.PlayForcedSound ("btnclick");
		GameUI.saveRecord ();
		GameUI.setState(GameUI.ST_TITLE);
	}

	public void btnSelectOptions() {
		Common.PlayForcedSound ("click1");
	}
	public void btnPause() {
		Common.PlayForcedSound ("pause1");

		if (GameUI.isPaused) {
			return;
		}
		Destroy (GameUI.objPauseMenu);
		GameUI.isPaused = true;
		GameUI.objPauseMenu = Instantiate(GameUI.GetInstance().objPause, Vector3.zero, Quaternion.identity);
		GameUI.selectedButton = null;

		GameObject.Find("btnChange").SetActive(GameUI.isMulti);

		if (GameUI.isMulti == false) {
			Time.timeScale = 0;
		}
	}
	public void btnResume() {
		Common.PlayForcedSound ("click1");
		GameUI.isPaused = false;
		Destroy (GameUI.objPauseMenu);
		if (GameUI.isMulti == false) {
			Time.timeScale = 1;
		}
	}
	public void btnQuit() {
		Common.PlayForcedSound ("click1");
		Common.music.Stop ();
		if (GameUI.isMulti == false) {
			Time.timeScale = 1;
		}

		foreach (System.Collections.DictionaryEntry de in MapManager.objectMap)
		{
			GameObj thing = (GameObj)de.Value;

			//remove all trails
			if (thing && thing.objSwoosh1) {
				Destroy (thing.objSwoosh1.GetComponent<Xft.XWeaponTrail> ().mMeshObj);
			}
		}

		Destroy (GameUI.objOverlay);
		Destroy(GameUI.objPauseMenu);
		Destroy(MapManager.rootRoom);
		if (GameUI.mapID == 25) {
			GameUI.setState (GameUI.ST_TITLE);
		} else if (GameUI.isMulti) {
			Destroy(GameUI.objUI);
			GameUI.setState(GameUI.ST_LEAVEGAMEMULTI);
			PhotonMenu.getInstance().Disconnect();
		} else if( GameSave.instance.beatCampaign == false) {
			GameUI.setState(GameUI.ST_WORLDMAP);

		} else {
			GameUI.setState(GameUI.ST_WORLDMAP);
		}
	}
	public void btnDialogOK() {
		Common.PlayForcedSound ("click1");
		UICanvases.isPressOK = true;
	}
	public static bool isPressOK = false;

	
	public void btnOutfitHover(int outfitID) {
		this.transform.Find ("txtInfo (1)").GetComponent<Text> ().text = GameUI.getOutfitName(outfitID);
		GameUI.selectedButton = GameObject.Find ("btnOutfit" + outfitID).GetComponent<Button> ();
		GameUI.currentOutfitID = outfitID;
		GameUI.msgBoxStatus = "";
		int cost = 500 + outfitID * 100;


		if (GameSave.instance.myLevel >= outfitID) {
			this.transform.Find ("btnBuy").gameObject.SetActive (true);
			this.transform.Find ("btnBuy").GetComponent<Button> ().interactable = true;
			this.transform.Find ("btnBuy/txtBtnBuy").GetComponent<Text> ().text = "" + cost;
			this.transform.Find ("txtInfo").GetComponent<Text> ().text = ScriptLocalization.Get("You unlocked this outfit");
			GameUI.msgBoxStatus = "buyOutfit?";
		} else {
			this.transform.Find ("btnBuy").gameObject.SetActive (true);
			this.transform.Find ("btnBuy").GetComponent<Button> ().interactable = false;
			this.transform.Find ("btnBuy/txtBtnBuy").GetComponent<Text> ().text = "" + cost;
			this.transform.Find ("txtInfo").GetComponent<Text> ().text = ScriptLocalization.Get("Unlocked at Gang Lv.") + outfitID;

		}
		if (GameSave.instance.hasOutfit [outfitID]) {
			this.transform.Find ("txtInfo").GetComponent<Text> ().text = ScriptLocalization.Get("You own this outfit");
			this.transform.Find ("btnBuy").gameObject.SetActive (false);
			GameUI.msgBoxStatus = "";
		}
	}
	public void btnOutfit(int outfitID) {
		Common.PlayForcedSound ("outfit1");
		GameObject member = GameUI.objBG.transform.Find ("charjimothy").gameObject;

		if (GameSave.instance.myOutfitID == outfitID) {
			GameUI.setOutfit (member, -1);
			GameSave.instance.myOutfitID = -1;
			GameUI.saveRecord ();
		} else {
			GameSave.instance.myOutfitID = outfitID;
			GameUI.setOutfit (member, outfitID);
			btnOutfitHover (outfitID);
		}

	}
	public void btnWeapon(int weaponID) {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "";

		if (GameSave.instance.myLevel > weaponID) {
			int starLevel = GameSave.instance.weaponLevel [weaponID];
			int cost = starLevel * 400;
			#if UNITY_TVOS
			this.transform.Find("btnBuy/Icon").gameObject.SetActive(false);
			#endif

			this.transform.Find ("btnBuy").gameObject.SetActive (GameSave.instance.weaponLevel [weaponID] < GameUI.MAX_WEAPON_LV);

			this.transform.Find ("txtWeaponName").GetComponent<Text> ().text = this.transform.Find ("weapon" + weaponID + "/txtMoney (1)").GetComponent<Text> ().text;

			this.transform.Find ("btnBuy/txtBtnBuy").GetComponent<Text> ().text = "" + cost;
			GameUI.msgBoxStatus = "buyWeapon?";
		} else {
			this.transform.Find ("btnBuy").gameObject.SetActive (false);
			this.transform.Find ("txtWeaponName").GetComponent<Text> ().text = this.transform.Find ("weapon" + weaponID + "/txtMoney (1)").GetComponent<Text> ().text + " (" + ScriptLocalization.Get("needs Gang Lv.") + weaponID + ")";

		}

		GameUI.currentWeaponID = weaponID;
		this.transform.Find ("txtInfo").GetComponent<Text> ().text = GameUI.getWeaponDescription (weaponID);

		Transform oldWeapon = GameUI.objBG.transform.Find ("weaponParent/weapon");
		if (oldWeapon) {
			Destroy (oldWeapon.gameObject);
		}

		GameObject objWeapon = Instantiate (MapManager.GetInstance ().weaponList[weaponID], Vector3.zero, Quaternion.identity);
		objWeapon.transform.parent = GameUI.objBG.transform.Find ("weaponParent");
		objWeapon.transform.localPosition = Vector3.zero;
		objWeapon.transform.localEulerAngles = Vector3.zero;

		if (objWeapon.name.StartsWith ("tank")) {
			objWeapon.transform.localScale = new Vector3 (0.6f, 0.6f, 0.6f);
			objWeapon.transform.localPosition = new Vector3 (0f, -0.5f, 0f);
		}
		if (objWeapon.name.StartsWith ("itembike")) {
			objWeapon.transform.localScale = new Vector3 (0.85f, 0.85f, 0.85f);
			objWeapon.transform.localPosition = new Vector3 (0, -0.5f, 0f);
		}
		if (objWeapon.name.StartsWith ("itemshield")) {
			objWeapon.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);
			objWeapon.transform.localPosition = new Vector3 (0, 0.1f, 0f);
		}
		if (objWeapon.name.StartsWith ("itemfoodburger")) {
			objWeapon.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
			objWeapon.transform.localPosition = new Vector3 (0, 0.1f, 0f);
		}
		if (objWeapon.name.StartsWith ("itembomb")) {
			objWeapon.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
		if (objWeapon.name.StartsWith ("itemfirebomb")) {
			objWeapon.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}
		if (objWeapon.name.StartsWith ("itemturret")) {
			objWeapon.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			objWeapon.transform.localPosition = new Vector3 (0f, -0.5f, 0f);
		}
		if (objWeapon.name.StartsWith ("dog")) {
			objWeapon.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
			objWeapon.transform.localPosition = new Vector3 (0f, -0.5f, 0f);
		}
		if (objWeapon.name.StartsWith ("itemrocket")) {
			objWeapon.transform.localEulerAngles = new Vector3 (180f, 0f, 0f);	//angle-rocket
			objWeapon.transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			objWeapon.transform.localPosition = new Vector3 (0.2f,-0.5f, 0f);	//position-rocket
		}
		if (objWeapon.name.StartsWith ("itemsword")) {
			objWeapon.transform.localEulerAngles = new Vector3 (180f, 0f, 0f);	//angle-sword
			objWeapon.transform.localPosition = new Vector3 (0f, -0.5f, 0f);		//position-sword
		}
		if (objWeapon.name.StartsWith ("itempole")) {
			objWeapon.transform.localEulerAngles = new Vector3 (180f, 0f, 0f);	//angle-pole
			objWeapon.transform.localScale = new Vector3 (1.2f, 1f, 1.2f);		//scale-pole
			objWeapon.transform.localPosition = new Vector3 (0f, -0.11f, 0f);	//position-pole
		}
		if (objWeapon.name.StartsWith ("itemgun")) {
			objWeapon.transform.localEulerAngles = new Vector3 (180f, 0f, 0f);	//angle-shotgun
			objWeapon.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);	//scale-shotgun
			objWeapon.transform.localPosition = new Vector3 (0.2f, -0.2f, 0f);	//position-shotgun
		}
		objWeapon.name = "weapon";
	}
	public void btnCharPurchase() {
		GameUI.CustomLog ("btnCharPurchase");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "purchaseChar";
	}
	public void btnCharTry() {
		GameUI.CustomLog ("btnCharTry");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "tryChar";
	}
	public void btnCharBuy() {
		GameUI.CustomLog ("btnCharBuy");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyChar";
	}
	public void btnCharBuyCancel() {
		GameUI.CustomLog ("btnCharBuyCancel");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyCharCancel";
	}
	public void btnCharsBuyConfirm() {
		GameUI.CustomLog ("btnCharsBuyConfirm");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyCharConfirm";
	}
	public void btnCharTryCancel() {
		GameUI.CustomLog ("btnCharTryCancel");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyCharCancel";
	}
	public void btnCharsTryConfirm() {
		GameUI.CustomLog ("btnCharsTryConfirm");
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "tryCharConfirm";
	}

	//outfits----------
	public void btnOutfits() {
		GameUI.opacityWhite = 1.0f;
		GameUI.targetOpacityWhite = 0.0f;
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_OUTFITS);
	}
	public void btnOutfitsBuy() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyOutfits";
	}
	public void btnOutfitsWear() {
		Common.PlayForcedSound ("click1");
		btnOutfit (GameUI.currentOutfitID);
	}
	public void btnOutfitsBuyCancel() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyOutfitsCancel";
	}
	public void btnOutfitsBuyConfirm() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyOutfitsConfirm";
	}

	//weapons
	public void btnWeapons() {
		GameUI.opacityWhite = 1.0f;
		GameUI.targetOpacityWhite = 0.0f;
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_WEAPONS);
	}
	public void btnWeaponsBuy() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyWeapons";
	}
	public void btnWeaponsBuyCancel() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyWeaponsCancel";
	}
	public void btnWeaponsBuyConfirm() {
		Common.PlayForcedSound ("click1");
		GameUI.msgBoxStatus = "buyWeaponsConfirm";
	}

	public void btnBackStore() {
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.prevState);
	}

	//level select
	public void btnBackStageSelect() {
		Common.PlayForcedSound ("click1");
		if (GameUI.isMulti) {
			Destroy(GameUI.objUI);
			GameUI.setState(GameUI.ST_LEAVEGAMEMULTI);
			PhotonNetwork.Disconnect ();
		} else {
			GameUI.setState(GameUI.ST_TITLE);
		}

	}
	public void btnStageSelect(int stageID) {
		Common.PlayForcedSound ("click1");
		GameUI.stageID = stageID;
		GameUI.setState(GameUI.ST_WORLDMAPOVERLAY);
	}
	public void btnStageSelectDone() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objUI);
		if (GameUI.stageID < 1) {
			GameUI.stageID = 1;
		}
		GameUI.setState(GameUI.ST_WORLDMAPOVERLAY);
	}

	public void btnBackWorldMapOverlay() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objUI);
		GameUI.setState(GameUI.ST_WORLDMAP);
	}

	public void btnBackWeapons() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objUI);
		Destroy (GameUI.objBG);
		GameUI.setState(GameUI.ST_WORLDMAP);
	}
	public void btnBackOutfits() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objUI);
		Destroy (GameUI.objBG);
		GameUI.setState(GameUI.ST_WORLDMAP);
	}
	public void btnWorldMapOverlayFight() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objUI);
		if (GameUI.isMulti == false) {
			GameUI.setState(GameUI.ST_SELECT);
		} else {
			GameUI.setState(GameUI.ST_READY);
		}
	}
	public static bool isPressA = false;
	public static bool isPressB = false;
	public static bool isPressX = false;
	public static bool isPressY = false;
	public static bool isPressPlus = false;
	public static int pressPlayFrame = 0;
	public void pressPlay() {
		pressPlayFrame = Common.FrameCount();
	}
	public void releasePlay() {
		pressPlayFrame = 0;
	}

	public static int pressMultiFrame = 0;
	public void pressMulti() {
		pressMultiFrame = Common.FrameCount();
	}
	public void releaseMulti() {
		pressMultiFrame = 0;
	}
	public void pressPLus() {
		isPressPlus = true;
	}
	public void releasePlus() {
		isPressPlus = false;
	}
	public void pressA() {
		isPressA = true;
	}
	public void releaseA() {
		isPressA = false;
	}
	public void pressB() {
		isPressB = true;
	}
	public void releaseB() {
		isPressB = false;
	}
	public void pressX() {
		isPressX = true;
	}
	public void releaseX() {
		isPressX = false;
	}
	public void pressY() {
		isPressY = true;
	}
	public void releaseY() {
		isPressY = false;
	}
	public void btnAchievement() {
		Common.PlayForcedSound ("click");
	}
	public void btnPlay() {
		GameUI.CustomLog ("btnPlay");
		Common.PlayForcedSound ("click1");
		Common.PlayForcedSound ("btnstart");
		GameSave.instance.playCount++;
		GameUI.saveRecord ();
		Destroy (GameUI.objBG);
		Destroy (GameUI.objUI);
		GameUI.isMulti = false;

		if (GameSave.instance.unlockedStageID [GameUI.saveRecordID] <= 1 && !GameUI.isLocalCoop ()) {
			GameUI.mapID = 1;
			GameUI.setState (GameUI.ST_SELECT);
		} else {
			GameUI.setState (GameUI.ST_WORLDMAP);
		}
	}
	public void btnMulti() {
		GameUI.CustomLog ("btnMulti");
		Common.PlayForcedSound ("click1");

		Destroy (GameUI.objBG);
		Destroy (GameUI.objUI);
		Common.PlayForcedSound ("btnstart");
		GameUI.saveRecordID = 1;
		GameUI.isMulti = true;
		GameUI.setState (GameUI.ST_SELECT);
	}

	public void btnChangeCharacter() {
		Common.PlayForcedSound ("click1");
		Destroy(GameUI.objPauseMenu);
		Destroy (GameUI.objBG);
		Destroy (GameUI.objUI);
		MapManager.removeRooms ();
		Common.music.Stop();
		Common.PlayForcedSound ("btnstart");
		PhotonMenu.getInstance().Disconnect();
		GameUI.setState (GameUI.ST_SELECT);
	}

	public void btnOptions() {
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_OPTIONS);
	}
	public void btnTraining() {
		Common.PlayForcedSound ("click1");
		Common.PlayForcedSound ("btnstart");
		GameUI.isTraining = true;
		GameUI.mapID = 25;
		GameUI.stageID = 1;
		GameUI.currentMission = new Mission (1);
		GameUI.currentMission.reward = 0;
		GameUI.updateDiff ();
		GameUI.teamOutfit[0] = -1;
		GameUI.teamOutfit[1] = -1;
		if (GameSave.instance.equipListChar.Count <= 0) {
			GameSave.instance.equipListChar.Add ("charjimothy");
		}
		string charName = GameSave.instance.equipListChar[0];
		for (int i = 0; i < MapManager.GetInstance ().charList.Length; i++) {
			if (MapManager.GetInstance ().charList [i] && MapManager.GetInstance ().charList [i].name == charName) {
				GameUI.mySkinID = i;
			}
		}
		if (GameUI.myItem == null) {
			GameUI.myItem = new Item ("charjimothy");
			GameSave.instance.equipListChar.Clear ();
			GameSave.instance.equipListChar.Add ("charjimothy");
		}
		GameUI.setState(GameUI.ST_SELECT);
	}
	public void btnLogin() {
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_LOGIN);
	}
	public void btnUpgrade() {
		Common.PlayForcedSound ("click1");
		GameUI.setState(GameUI.ST_STORE);
	}
	public void btnBackSelect() {
		Common.PlayForcedSound ("click1");
		if (GameSave.instance.equipListChar.Count <= 0) {
			GameSave.instance.equipListChar.Add ("charjimothy");
		}
		string charName = GameSave.instance.equipListChar[0];
		GameUI.myItem = new Item(charName);
		GameUI.mySkinID = GameUI.getCharID(charName);
		if (GameUI.mapID == 25) {
			GameUI.setState(GameUI.ST_TITLE);
		} else if (GameUI.isMulti) {
			Destroy(GameUI.objUI);
			Destroy(GameUI.objBG);
			GameUI.setState(GameUI.ST_LOBBY);
		} else {
			GameUI.setState(GameUI.ST_WORLDMAP);
		}
	}

	public void btnChar(string charName) {
		Common.PlayForcedSound ("click1");
		string fullCharName = "char" + charName;
		Item myNewItem = GameUI.myItem = new Item(fullCharName);

		if (GameUI.isMulti || GameSave.instance.unlockedStageID[0] <= 5) {
			GameSave.instance.equipListChar.Clear();
		}

		int charID = GameUI.getCharID (fullCharName);
		bool wasExpired = false;
		if (GameSave.instance.charStatus [charID] == 3 && GameSave.instance.charTryCount [charID] <= 0) {
			wasExpired = true;
			GameUI.objUI.transform.Find("popupexpired").gameObject.SetActive(true);
			GameUI.msgBoxStatus = "purchaseChar";
			GameUI.myItem = new Item (fullCharName);
			return;
		}
		if (!GameSave.instance.equipListChar.Contains ("char" + charName)) {
			Common.PlaySound ("char" + charName + "name");
		}

		updateEquippedStar ();

		if (!wasExpired && GameSave.instance.charStatus [charID] >= 2) {
			if (GameSave.instance.equipListChar.Contains (fullCharName)) {
				GameSave.instance.equipListChar.Remove (fullCharName);
			} else {
				//now check max star count
				for (int i = 0; i < 10; i++) {
					if (GameUI.equippedStarCount + myNewItem.starCount > GameUI.getMaxStarCount ()) {
						print ("not enough space, removing " + GameSave.instance.equipListChar[0]);
						GameSave.instance.equipListChar.RemoveAt(GameSave.instance.equipListChar.Count-1);
						updateEquippedStar ();
					}
				}
				GameSave.instance.equipListChar.Insert (0, fullCharName);

			}
		}

		updateEquippedStar ();
		updateCharDisplay (fullCharName);
		GameUI.GetInstance().updateCoolDownUI();
		GameUI.CustomLog ("click_char", new Dictionary<string, object>() {{ "stageID", GameUI.stageID }, { "charName", charName }, { "charStatus", GameSave.instance.charStatus [charID] }, { "charTryCount", GameSave.instance.charTryCount [charID] } });

	}

	public void updateEquippedStar()
	{
		//set star count

		GameUI.equippedStarCount = 0;
		for (int i = 0; i < GameSave.instance.equipListChar.Count; i++) {
			Item item = new Item (GameSave.instance.equipListChar[i]);
			GameUI.equippedStarCount += item.starCount;
		}
	}
	//char selection panel
	GameObject[] skillSlot = new GameObject[6];

	public void updateCharDisplay(string name)
	{
		int count = 0;
		Item myItem = GameUI.myItem = new Item (name);

		for (int i = 0; i < 6; i++) {
			if (skillSlot[i]) {
				Destroy(skillSlot[i]);
			}
		}

		//destroy selection order
		for (int i = 0; i < 10; i++) {
			Transform charSelectOrder = this.transform.Find("charinfo/charselectorder" + i);
			if (charSelectOrder) {
				Destroy (charSelectOrder.gameObject);
			}
		}
		if (GameUI.isLocalCoop() == false) {
			for (int i = 0; i < GameSave.instance.equipListChar.Count; i++) {
				GameObject g = Instantiate(GameUI.GetInstance().objCharSelectOrder, Vector3.zero, Quaternion.identity);
				g.transform.parent = this.transform.Find("charinfo");	//move displays into screen
				g.transform.localScale = Vector3.one;
				string charName = GameSave.instance.equipListChar[i];
				charName = charName.Substring(4);
				Transform charBtn = this.transform.Find("charpanel/" + charName);
				g.transform.position = charBtn.position;
				g.GetComponent<Text>().text = "" + (i+1);
				g.name = "charselectorder" + i;
			}
		}

		int selectedCharLayer = 0;
		if (objCharSelect) {
			selectedCharLayer = objCharSelect.layer;
		}
		Destroy (objCharSelect);
		int charID = 0;

		//show selected character in model view
		for (int i = 0; i < MapManager.GetInstance ().charList.Length; i++) {
			if (MapManager.GetInstance ().charList [i] && MapManager.GetInstance ().charList [i].name == name) {
				charID = i;

				//set star level in display
				for (int j = 1; j <= 3; j++) {
					GameObject.Find("iconCharStar" + j).GetComponent<Image>().enabled = (myItem.starCount >= j);
				}
				GameObject.Find("txtCharLevel").GetComponent<Text>().text = "等级."+GameSave.instance.charLevel[charID];

				Transform charDisplayCharName = this.transform.Find("charinfo/txtCharName");
				Text txtCharDisplayChar = charDisplayCharName.GetComponent<Text>();
				txtCharDisplayChar.text = myItem.displayName.ToUpper();


				//show new character model
				Transform selectionDisplay = GameUI.objBG.transform.Find("charselectmodel");


				//create the model and scale in
				objCharSelect = Instantiate (MapManager.GetInstance ().charList [charID], selectionDisplay.position, selectionDisplay.rotation);


				Vector3 oldScale = objCharSelect.transform.localScale;
				objCharSelect.transform.parent = selectionDisplay;
				objCharSelect.transform.localScale = new Vector3(0.7f,0.7f,0.7f) + oldScale* 0.3f;
				objCharSelect.transform.localPosition = Vector3.zero;


				objCharSelect.layer = selectedCharLayer;
				MeshRenderer[] renderers = objCharSelect.GetComponentsInChildren<MeshRenderer> ();
				for (int j = 0; j < renderers.Length; j++) {
					renderers [j].gameObject.layer = selectedCharLayer;
				}

				Destroy(objCharSelect.GetComponent<Player> ());
				Destroy(objCharSelect.GetComponent<SpinningChain>());
				Destroy(objCharSelect.GetComponent<BoxCollider>());
				break;
			}
		}

		updateEquippedStar();

		for(int i = 1; i <= 10; i++) {
			if (GameUI.equippedStarCount >= i) {
				this.transform.Find ("starsbg/statIconStar" + i).GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			} else {
				this.transform.Find ("starsbg/statIconStar" + i).GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
			}
			this.transform.Find ("starsbg/statIconStar" + i).GetComponent<Image>().enabled = (GameUI.getMaxStarCount() >= i);
		}
		if (GameUI.isMulti || GameSave.instance.unlockedStageID[0] <= 5) {
			GameUI.setActive (this.transform.Find ("starsbg/").gameObject, false);
		}
		GameUI.msgBoxStatus = "";
		if (GameSave.instance.charStatus [charID] == 0) {
			this.transform.Find ("txtcharinfo").GetComponent<Text> ().text = ScriptLocalization.Get("Complete a game challenge to unlock this character");
			this.transform.Find ("btnTry").gameObject.SetActive (Advertisement.IsReady ());
			this.transform.Find ("btnPurchase").gameObject.SetActive (true);
			GameUI.msgBoxStatus = "tryChar?";
			#if UNITY_TVOS
			this.transform.Find ("btnTry").gameObject.SetActive(false);
			this.transform.Find ("btnPurchase").gameObject.SetActive(true);
			GameUI.msgBoxStatus = "purchaseChar?";
			#else
			if (GameUI.isTvOS || name == "charshmeenis" || name == "charraven" || name == "charjacob" || name == "charnameless") {
				this.transform.Find ("btnTry").gameObject.SetActive (false);
				this.transform.Find ("btnPurchase").gameObject.SetActive (true);
				GameUI.msgBoxStatus = "purchaseChar?";
			}
			#endif
		} else if (GameSave.instance.charStatus [charID] == 1) {
			int cost = myItem.starCount * 100;
			if (myItem.starCount >= 3) {
				cost = 100 + myItem.starCount * 100;
			}
			this.transform.Find ("txtcharinfo").GetComponent<Text> ().text = ScriptLocalization.Get("You have unlocked this character!");
			this.transform.Find ("btnTry").gameObject.SetActive (false);
			this.transform.Find ("btnPurchase").gameObject.SetActive (false);
			GameUI.msgBoxStatus = "buyChar?";
		} else {
			this.transform.Find ("txtcharinfo").GetComponent<Text> ().text = ScriptLocalization.Get("You own this character");
			this.transform.Find ("btnTry").gameObject.SetActive (false);
			this.transform.Find ("btnPurchase").gameObject.SetActive (false);
		}


		//show new skill panel
		for (int i = 0; i < 6; i++) {
			if (myItem.skillList [i] != null) {
				int offset_x = (count % 2)*240;
				int offset_y = (count / 2)* 80;
				GameObject skillDisplay = skillSlot[i] = Instantiate(skillType[i+3], new Vector3(0,0,0), Quaternion.identity);
				skillDisplay.transform.parent = this.transform.Find("charinfo");	//move displays into screen
				skillDisplay.transform.localScale = new Vector3(8f,8f,8f);
				skillDisplay.transform.localPosition = new Vector3(150 + offset_x, 200 - offset_y, 0);
				Transform txtName = skillDisplay.transform.Find("txtName");
				Text txtSkillName = txtName.GetComponent<Text>();
				txtSkillName.text = myItem.skillList[i].ToUpper();
				count ++;
			}
		}
	}

	public void clickMission()
	{
		if (GameUI.state != GameUI.ST_WORLDMAP) {
			return;
		}
		Common.PlayForcedSound ("click1");
		GameUI.currentMission = mission;

		GameUI.setState(GameUI.ST_WORLDMAPOVERLAY);
	}
	public void btnSelect() {
		Common.PlayForcedSound ("click1");
		GameUI.showLoading();
		Destroy(GameUI.objUI);
		Destroy(GameUI.objBG);
		if (GameSave.instance.equipListChar.Count <= 0) {
			GameSave.instance.equipListChar.Add ("charjimothy");
		}
		string charName = GameSave.instance.equipListChar[0];
		GameUI.myItem = new Item(charName);
		GameUI.mySkinID = GameUI.getCharID(charName);

		GameUI.CustomLog ("char_play", new Dictionary<string, object>() {
			{ "stageID", GameUI.stageID },
			{ "charName", charName },
			{ "isMulti", GameUI.isMulti }
		});

		GameUI.saveRecord ();
		if (GameUI.isTraining) {
			GameUI.setState(GameUI.ST_READY);
		} else if (GameUI.isMulti) {
			GameUI.setState (GameUI.ST_LOBBY);
			GameUI.hideLoading();
		} else if (GameSave.instance.unlockedStageID [GameUI.saveRecordID] <= 1 && !GameUI.isLocalCoop ()) {

			GameUI.mapID = 1;
			GameUI.dialogID = "opening";
			GameUI.setState (GameUI.ST_STORY0);
			GameUI.hideLoading();
		} else {
			GameUI.setState (GameUI.ST_READY);
		}
	}
	public void btnPhotonNewGame() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().newGame();
	}
	public void btnPhotonBack() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().back();
	}
	public void btnPhotonUS() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectUS();
	}
	public void btnPhotonHK() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectHK();
	}
	public void btnPhotonJP() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectJP();
	}
	public void btnPhotonUK() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().connectUK();

	}
	public void btnPhotonRename() {
		Common.PlayForcedSound ("click");
		PhotonMenu.getInstance ().rename();
	}
	public void btnPhotonRenameComplete() {
		Common.PlayForcedSound ("click");
		String jiancha = GameUI.objUI.transform.Find("uiLobby/inputField").GetComponent<InputField>().text;
		if (PingBiZiCheck(jiancha)) {
			PhotonMenu.getInstance().renameComplete();
		} else {
			GameUI.objUI.transform.Find("uiLobby/inputField").GetComponent<InputField>().text = UserInfo.m_userName;
			m_minGanTip.SetActive(true);
			GameUI.GetInstance().m_minGanTipVisible = true;
		}
	}

	public bool PingBiZiCheck(string t){
		if (SentiWords == null) {
			return true;
		}
		foreach (string item in SentiWords) {
			if (t.Contains(item) && !item.Equals(string.Empty))
			{
				return false;
			}
		}
		foreach (string item in m_list) {
			if (t.Contains(item) && !item.Equals(string.Empty))
			{
				return false;
			}
		}
		return true;
	}
		
	public void ClostTip(){
		m_minGanTip.SetActive (false);
		GameUI.GetInstance ().m_minGanTipVisible = false;
	}
	//=============读取敏感词
	public IEnumerator LoadWWW(){
		Debug.Log ("IEnumerator LoadWWW");
		#if UNITY_EDITOR || UNITY_TEST
		WWW www = new WWW ("file://" + Application.streamingAssetsPath + "/SensitiveLexicon1.txt");
		#else	
		WWW www ;
		if (Application.platform == RuntimePlatform.Android) {
			www = new WWW (Application.streamingAssetsPath + "/SensitiveLexicon1.txt");
		} else {
			www = new WWW ("file://" + Application.streamingAssetsPath + "/SensitiveLexicon1.txt");
		}
		#endif

		yield return www;   
		if (!www.Equals (string.Empty) && !www.Equals(null)) {
			SentiWords = www.text.Split (',');
		} 

		string csvPath = string.Empty;
		#if UNITY_EDITOR || UNITY_TEST
		csvPath = Application.streamingAssetsPath+"/SensitiveLexicon.csv";
		#else
		if (Application.platform == RuntimePlatform.Android) {
			csvPath = Application.streamingAssetsPath+"/SensitiveLexicon.csv";
		} else {
		csvPath = Application.streamingAssetsPath+"/SensitiveLexicon.csv";
		}
		#endif
		WWW csvWWW = new WWW (Application.platform == RuntimePlatform.Android ? csvPath : "file://" + csvPath);
		yield return csvWWW;
		StreamReader srReadFile = new StreamReader(new MemoryStream(csvWWW.bytes));
		while (!srReadFile.EndOfStream)
		{
			string line = srReadFile.ReadLine();
			m_list.Add(line);
		}
		srReadFile.Close();
			

	}

	void FixedUpdate() {
	}
	public void uiLetterBoxHide() {
		GameUI.GetInstance().uiLetterBox.SetActive (false);
	}


	//----------------------recordkit
	public void btnEveryPlayOn() {
		GameUI.CustomLog ("btnEveryPlayOn");
		ZPlayerPrefs.SetInt ("EVERYPLAY", uiEveryPlay.EVERYPLAY_ON);
		if (Everyplay.IsSupported () && uiEveryPlay.GetInstance ()) {
			uiEveryPlay.GetInstance().btnEveryPlayOn ();
		}
		btnReplayKitOff ();
		//btnEveryPlayAuto
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayAuto").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		//btnEveryPlayoff
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayoff").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		//btnEveryPlayon
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayon").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
	}
	public void btnEveryPlayOff() {
		ZPlayerPrefs.SetInt ("EVERYPLAY", uiEveryPlay.EVERYPLAY_OFF);
		if (Everyplay.IsSupported () && uiEveryPlay.GetInstance ()) {
			uiEveryPlay.GetInstance ().btnEveryPlayOff();
		}
		//btnEveryPlayAuto
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayAuto").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		//btnEveryPlayoff
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayoff").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		//btnEveryPlayon
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayon").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
	}

	public void btnEveryPlayAuto() {
		GameUI.CustomLog ("btnEveryPlayAuto");
		ZPlayerPrefs.SetInt ("EVERYPLAY", uiEveryPlay.EVERYPLAY_AUTO);
		if (Everyplay.IsSupported () && uiEveryPlay.GetInstance ()) {
			uiEveryPlay.GetInstance().btnEveryPlayAuto ();
		}
		btnReplayKitOff ();
		//btnEveryPlayAuto
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayAuto").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		//btnEveryPlayoff
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayoff").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		//btnEveryPlayon
		this.transform.Find ("BtnEveryPlayRecord/btnEveryPlayon").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
	}

	public void btnReplayKitOn() {
		GameUI.CustomLog ("btnReplayKitOn");

		this.transform.Find ("BtnReplayKit/btnOn").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
		this.transform.Find ("BtnReplayKit/btnOff").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
	}
	public void btnReplayKitOff() {
		this.transform.Find ("BtnReplayKit/btnOn").GetComponent<Image> ().sprite = Resources.Load ("btnbeige", typeof(Sprite)) as Sprite;
		this.transform.Find ("BtnReplayKit/btnOff").GetComponent<Image> ().sprite = Resources.Load ("btnyellowsquare", typeof(Sprite)) as Sprite;
	}
	public void btnMoreGames() {
		GameUI.CustomLog ("btnMoreGames");
		Application.OpenURL ("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
	//----------------------recordkit end
	public void OpenURL(string url) {
		GameUI.CustomLog ("OpenEveryPlay", new Dictionary<string, object>{ { "url", url } });
		Application.OpenURL (url);
	}
	public void OpenEveryPlay() {
		GameUI.CustomLog ("OpenEveryPlay");
		Everyplay.Show ();
	}
	public void btnShareEveryPlay() {
		GameUI.CustomLog ("btnShareEveryPlay");
		Everyplay.ShowSharingModal();
	} 
	public void btnPlayLastEveryplayRecording() {
		GameUI.CustomLog ("btnPlayLastEveryplayRecording");
		Everyplay.PlayLastRecording ();
	}
	public void btnSecret() {
		GameUI.secretTapCount++;
	}
	public void btnPopupRedeemOK() {
		Common.PlayForcedSound ("click");
		string code = GameObject.Find ("inputText").GetComponent<Text> ().text;
		GameObject.Find ("inputText").GetComponent<Text> ().text = "";
		StartCoroutine( doRedeem (code));
		GameUI.removeOverlay ();
	}

	public IEnumerator doRedeem(string code) {
		Debug.Log ("doRedeem : " + code);
		UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequest.Get ("https://coupons.example/coupon/"+Uri.EscapeDataString(code));
		yield return request.Send ();

		if (request.isError) {
			Debug.Log ("request error: " + request.error);
		} else {
			

			Common.PlayForcedSound ("laugh");
			GameUI.opacityWhite = 1.0f;
			Debug.Log ("request result: " + request.downloadHandler.text);
			string redeemItem = request.downloadHandler.text;



			if (redeemItem == "zenrefencontinue") {
				GameUI.GetInstance().buyContinue (20);
			} else if (redeemItem == "zenrefencoins1000") {
				GameSave.instance.myCoin += 1000;
			} else if (redeemItem == "zenrefencoins5000") {
				GameSave.instance.myCoin += 5000;
			} else if (redeemItem == "zenrefencoins10000") {
				GameSave.instance.myCoin += 10000;
			} else if (redeemItem == "zenrefenpremiumpack") {
				GameUI.GetInstance().unlockPremiumPack();
			} else {
				string charName = "char" + (redeemItem.Substring(8));
				GameUI.GetInstance().buyPlayer(charName);
			}
			GameUI.saveRecord();
		}

		request.Dispose ();
	}
}
