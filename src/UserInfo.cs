/*
 * Shows the player's name and avatar from PurchaseAndroid and caches avatar images on disk. Awake
 * publishes the latest instance through the static Instance. Start creates the cache folder and
 * hides both widgets, then fills them in. A non-empty name shows the text and sets the Photon
 * player name. A non-empty URL starts a coroutine that either downloads the image and saves it as
 * PNG, or loads the saved copy.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class UserInfo : MonoBehaviour
{
    public Image imgUser;
    public Text txtUserName;
    public Text txtSecondCoins;

    /// <summary>
    /// Set in Awake, so Instance is null until some UserInfo has woken and then refers to the last
    /// one that did.
    /// </summary>
    private static UserInfo _instance;
    public static UserInfo Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        Init();
        imgUser.gameObject.SetActive(false);
        txtUserName.gameObject.SetActive(false);
        InitUserName();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitUserName()
    {
        //从三方渠道获取用户名和头像
        string sUserName = PurchaseAndroid.getInstance().GetUserName();
        SetUserName(sUserName);
        string sHeadUrl = PurchaseAndroid.getInstance().GetImageData();
        SetUserImage(sHeadUrl);
    }

    /// <summary>
    /// Stored before the empty check in SetUserName, so a null or empty name replaces this default
    /// even though the label is left unchanged.
    /// </summary>
    public static string m_userName = "游客1";
    //初始化用户名，头像
    public void SetUserName(string sname)
    {
        m_userName = sname;
        if (!string.IsNullOrEmpty(sname))
        {
            txtUserName.text = sname;
            txtUserName.gameObject.SetActive(true);

            //初始化联网用户名
            PhotonNetwork.playerName = sname;
        }
    }

    public void SetUserImage(string sHeadUrl)
    {
        Debug.Log("sHeadUrl==" + sHeadUrl);
        // With an empty URL the avatar stays hidden, as Start left it.
        if (!string.IsNullOrEmpty(sHeadUrl))
        {
            SetAsyncImage(sHeadUrl, imgUser);
            // Shown at once, before the coroutine has set the new sprite.
            imgUser.gameObject.SetActive(true);
        }
    }

    //二级货币
    public void SetSecondCoins(string scount)
    {
    }

    /// <summary>
    /// Ends with a slash, so the URL's hash is appended directly as the file name, with no
    /// extension.
    /// </summary>
    public string path
    {
        get
        {

            return Application.persistentDataPath + "/lordanexImageCache/";
        }
    }

    public void Init()
    {
        // Start calls this before InitUserName, so the folder exists before DownloadImage writes
        // to it.
        if (!Directory.Exists(Application.persistentDataPath + "/lordanexImageCache/"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/lordanexImageCache/");
        }
    }

    public void SetAsyncImage(string url, Image image)
    {
        //hashcode可能会重复
        if (!File.Exists(path + Common.StableHash(url)))
        {
            StartCoroutine(DownloadImage(url, image));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, image));
        }
    }

    IEnumerator DownloadImage(string url, Image image)
    {
        Debug.Log("downloading new image:" + path + Common.StableHash(url));
        WWW www = new WWW(url);
        // Suspends the coroutine until the request finishes.
        yield return www;

        Texture2D tex2d = www.texture;
        byte[] pngData = tex2d.EncodeToPNG();
        // Saved as PNG before display, so the next request for this URL loads it locally; a failed download is not saved.
        if (string.IsNullOrEmpty(www.error))
            File.WriteAllBytes(path + Common.StableHash(url), pngData);

        // The rect covers the whole texture and the pivot is its bottom-left corner.
        Sprite m_sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0, 0));
        image.sprite = m_sprite;
        www.Dispose();
    }

    IEnumerator LoadLocalImage(string url, Image image)
    {
        string filePath = "file:///" + path + Common.StableHash(url);
        Debug.Log("getting local image:" + filePath);
        WWW www = new WWW(filePath);
        yield return www;
        Texture2D texture = www.texture;
        Sprite m_sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
        image.sprite = m_sprite;
        www.Dispose();
    }

}
