using System.Collections.Generic;
using UnityEngine;

public delegate void callFun(string param);
public class PurchaseAndroid {
	public static bool gLoginSuccess=false;
	public static bool m_showVipState = false;
	public static string m_packageName = "com.csharp.message.MUtils";
	public static string m_getObjFunname = "getInstance";
	public static string m_funName ="pay";
    public static bool m_onLineState = true;
	public static bool gIsQQJingPin = false;

	public static bool gIsThirdPay = true;

	private static PurchaseAndroid m_purchaseInstance = null;

	// 购买成功回调
	private callFun m_paySuccess;
	private callFun m_paySuccess3;
	// 购买失败回调
	private callFun m_payFailed;
	// 购买道具的索引
	private int m_payIndex;

    private List<PayInf> m_payInfList;

    private string m_curPayProId;

	private bool m_isLianTong = false;
	public PurchaseAndroid()
    {
		m_payIndex = 0;
		m_purchaseInstance = this;

        this.m_payInfList = new List<PayInf>();
        PayInf pf = new PayInf("1", "2");

        this.m_payInfList.Add(pf);

        pf = new PayInf("2", "5");
        this.m_payInfList.Add(pf);

        pf = new PayInf("4", "10");
        this.m_payInfList.Add(pf);

        pf = new PayInf("6", "15");
        this.m_payInfList.Add(pf);

        pf = new PayInf("8", "20");
        this.m_payInfList.Add(pf);

        pf = new PayInf("10", "25");
        this.m_payInfList.Add(pf);

        pf = new PayInf("15", "40");
        this.m_payInfList.Add(pf);

        pf = new PayInf("20", "60");
        this.m_payInfList.Add(pf);
    }

    public PayInf getPayInfByIndex(int index)
    {
        return this.m_payInfList[index];
    }

	public string getVersonName()
	{
		if(m_showVipState)return "NoTip";
		return "hasTip";
	}

	public bool getShowAboutState()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        int state = jo.Call<int>("showAboutGame");
        if(state==1)return true;
        return false;
	}
	public bool getShowMoreGameState()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        int state = jo.Call<int>("showMoreGame");
        if(state==1)return true;
        return false;

	}
	public bool getLoginState()
	{
		AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
		AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		int logged = jo.Call<int>("getLoginState");
		Debug.Log("getLoginState s value = "+logged);
		if(logged==1)return true;
		else return false;
	}
    public void getTanChuangState()
    {
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        int state = jo.Call<int>("getTanChuangState");
        if(state==1)m_showVipState = true;
        else m_showVipState = false;
    }
    public void getOnLineState()
    {
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        int state = jo.Call<int>("getOnLineState");
        if(state==1)m_onLineState = true;
        else m_onLineState = false;
    }
	public bool getIsLianTong()
	{
		m_isLianTong =false;
		return m_isLianTong;
	}
	public static PurchaseAndroid getInstance() {
		//如果对象不存在，则创建之
		if ( m_purchaseInstance != null) {
			return m_purchaseInstance;
		} else {
			m_purchaseInstance = new PurchaseAndroid();
			return m_purchaseInstance;
		}
	}
	public void ExchageCode(string gameObjName,string functionName,string exCode){
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		jo.Call("NewRequestExchangeCode",gameObjName,functionName,exCode);
	}

	public void purchase(string index, string objName, callFun paySuccess, callFun payFailed)
	{
		Debug.Log("PurchaseAndroid purchase");
        this.m_curPayProId = index;
		m_paySuccess = paySuccess;
		m_paySuccess3 = null;
		m_payFailed = payFailed;
        this.payCallBack("Success");
	}

    // 第三方支付
    public void purchaseThird(int index, string objName, callFun paySuccess, callFun payFailed)
    {
        Debug.Log("PurchaseAndroid purchase");
        this.m_payIndex = index;
        string ind = string.Empty + this.m_payIndex;
        m_paySuccess = paySuccess;
        m_payFailed = payFailed;

        string staticMethod = "payByThird";
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);

        jo.Call(staticMethod, objName, "payCallBack",ind);

    }

	public void payCallBack(string end){
        Debug.Log("purchase callback = "+end);
		if("Success".Equals(end)){
			m_paySuccess(this.m_curPayProId);
		} else {
            m_payFailed(this.m_curPayProId);
        }
	}
	
	public void qqLogin()
	{
		AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("qqLogin");
	}
	
	public void weixinLogin()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("weixinLogin");

	}
	
	public void youkeLogin()
	{
		AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("youkeLogin");
	}
	
	public void ExitGame()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("exitGame");
	}
	
	public void LoginOut()
	{
		gLoginSuccess = false;
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("logout");
	}
	
	public void MoreGames()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("moreGame");
	}
	
	public void SendEevent(int index, string ext0 = "", string ext1 = "", string ext2 = "")
    {
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("sendUmengEvent",index,ext0,ext1,ext2);
    }

    /// <summary>
    /// 用于设置当前关卡的关卡分积
    /// </summary>
    public void SetLevelState(int state, string levelId)
    {
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("setLevelState",state,levelId);
    }

    public void PayEvent(int index)
    {
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("PayEvent", index);
    }
	
	public void ShowBanner (bool enable)
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("ShowBanner", enable);
	}
	
	public void ShowCP (bool enable)
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("ShowCP", enable);
	}
	
	public void ShowNative (bool enable)
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        jo.Call("ShowNative", enable);
	}
	
	public string GetUserName()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
		string result = jo.Call<string>("getUserName");
        return result;

	}
	
	public string GetImageData()
	{
        AndroidJavaClass _jc = new AndroidJavaClass(m_packageName);
        AndroidJavaObject jo = _jc.CallStatic<AndroidJavaObject>(m_getObjFunname);
        string result = jo.Call<string>("getImageData");
        return result;

	}
    public class PayInf
    {
        public string priceNum;
        public string pointNum;
        public PayInf(string pN, string tN)
        {
            this.priceNum = pN;
            this.pointNum = tN;
        }
    }
}
