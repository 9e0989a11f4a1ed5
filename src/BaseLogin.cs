/*
 * Runs account registration, login, password change and guest-to-account binding against the HTTP
 * service at the configured URL_SDK_LOGIN, all through one persistent MonoBehaviour. Each public
 * request keeps its caller's callback in a field and builds a JSON payload. CreateMsgInfo then
 * encodes the payload with Tea under APP_KEY, signs it, and starts the SendHttpReq coroutine. The
 * matching private callback parses the reply, writes PlayerPrefs when errno is 200, and then calls
 * and clears the stored callback. Login takes two steps: HandShake fetches a keepalive, and only a
 * successful handshake triggers StartLogin. A second request of the same kind, sent before the
 * first reply arrives, replaces the first caller's callback.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using LuaInterface;
using UnityEngine;
using UnityEngine.Networking;

public class BaseLogin : MonoBehaviour
{
    /// <summary>
    /// Created lazily by GetInstance and never reset, so every caller shares the same fields below.
    /// </summary>
    private static BaseLogin m_instance = null;
    private LoginCallBackInfo m_loginCallBackInfo;
    private CommonCallBackInfo m_commonCallBackInfo;
    private HandShakeCallBackInfo m_handShakeInfo;
    private RegisterCallBackInfo m_registerCallBackInfo;
    private RegisterCallback m_registerCallback;
    private LoginCallback m_loginCallback;
    private CommonCallback m_CommonCallback;
    private SendCallback m_SendCallback;
    private HandShakeCallBack m_handShakeCallBack;
    /// <summary>
    /// Built by StartLogin and read by LoginCallBack for the username; set to null once the reply
    /// has been handled.
    /// </summary>
    private LoginInfo loginInfo;
    private GameObject m_sdkObj;
    private Login m_login;
    private SDK_STATE m_sdkState;
    private LOGIN_TYPE m_loginType;
    /// <summary>
    /// Plain password held from a register, modify or assign request until its callback hashes or
    /// saves it.
    /// </summary>
    private string m_passWord = string.Empty;
    private string m_playerAccount = string.Empty;
    /// <summary>
    /// Credentials set by TourLogin or Login and read by StartLogin after the handshake; an empty
    /// value falls back to the PlayerPrefs cloud entries.
    /// </summary>
    private string m_loginAccount = string.Empty;
    private string m_loginPasswd = string.Empty;
    private string m_channel = string.Empty;
    /// <summary>
    /// Salt sent back by the server with errno 401 or 449; the next StartLogin uses it once and
    /// then clears it.
    /// </summary>
    private string m_salt = string.Empty;
    private static object m_lock = new object();
    private static string APP_KEY = "YOUR_TEA_KEY_16B";
    private static string APP_SKEY = "YOUR_APP_SECRET_KEY";

    /// <summary>
    /// Lookup for StringToHexEncode: index 0 to 15 maps to one lowercase hex digit.
    /// </summary>
    private string[] hexDigits = new string[] {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f"};

    public SDK_STATE SDKState
    {
        get { return m_sdkState; }
        set { m_sdkState = value; }
    }

    public LOGIN_TYPE LoginType
    {
        get { return m_loginType; }
        set { m_loginType = value; }
    }

    //获取实例，保证实例的唯一性
    public static BaseLogin GetInstance()
    {
        // The null check inside the lock creates the GameObject only once; DontDestroyOnLoad keeps
        // it, and the coroutines it runs, alive across scene loads.
        lock (m_lock)
        {
            if (m_instance == null)
            {
                var obj = new GameObject("BaseLogin");
                m_instance = obj.AddComponent<BaseLogin>();
                DontDestroyOnLoad(obj);
            }
            return m_instance;
        }
    }

    //初始化SDK
    public void InitSDK(string channel)
    {
        m_channel = channel;
        // The prefab is instantiated under the UI root only while m_login is null, which means on
        // first use or after DestorySDK; later calls only re-run the Login component's InitSDK.
        if (m_login == null)
        {
            var rs = Resources.Load<GameObject>("login/custom_login");
            m_sdkObj = Instantiate(rs, AppFacade.Instance.GetManager<LayerManager>().UIRoot);
            m_login = m_sdkObj.GetComponent<Login>();
        }
        m_login.InitSDK();
    }

    #region 账号接口

    //切换账号
    public void AssignAccount()
    {
        // Only records the state; no request is sent from here.
        m_sdkState = SDK_STATE.SDK_ASSIGN;
    }

    //账户信息变更
    public void AccountChange()
    {
        m_sdkState = SDK_STATE.SDK_ACCOUNTCHANGE;
    }

    //退出
    public void Logout()
    {
        m_sdkState = SDK_STATE.SDK_LOGOUT;
    }

    public string GetChannel
    {
        get { return m_channel; }
    }
    #endregion

    //销毁SDK
    public void DestorySDK()
    {
        // Unity's object truthiness also treats an already destroyed object as false, so Destroy
        // is skipped in that case.
        if (m_sdkObj)
        {
            Destroy(m_sdkObj);
        }
        m_sdkObj = null;
        m_login = null;
        // Frees the prefab loaded by InitSDK now that nothing references it.
        Resources.UnloadUnusedAssets();
    }

    //账号注册 -------------------------------------

    public void RegisterAccount(RegisterCallback callBack, string account = "", string passWord = "")
    {
        m_registerCallback = callBack;
        var _info = new RegisterInfo();
        _info.usrname = account;
        _info.device = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        if (string.IsNullOrEmpty(passWord))
        {
            // The generated password is the current second (0 to 59) followed by a new GUID
            // string; at second 7 that is "7" plus 36 GUID characters. RegisterCallBack saves it
            // from m_passWord.
            passWord = DateTime.Now.Second + System.Guid.NewGuid().ToString();
        }
        _info.passwd = StringToMD5(passWord);

        // An empty account marks a quick (guest) registration. This type decides which PlayerPrefs
        // keys SaveAccountInfo writes.
        if (string.IsNullOrEmpty(account))
            m_loginType = LOGIN_TYPE.QUICK;
        else
            m_loginType = LOGIN_TYPE.CLOUD;
        m_passWord = passWord;
        var str = JsonUtility.ToJson(_info);
        // The {0} and {1} placeholders are filled with the encoded data and the signature by
        // string.Format in CreateMsgInfo.
        CreateMsgInfo(GameConfig.Get("URL_SDK_LOGIN") + "register" + "?data={0}&sign={1}",
                      str,
                      RegisterCallBack);
    }

    /// <summary>
    /// Any other braces in baseUrl would make string.Format throw a FormatException, so only the
    /// two placeholders may appear.
    /// </summary>
    private void CreateMsgInfo(string baseUrl, string jsonInfo, SendCallback action = null)
    {
        byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonInfo);
        // The key bytes are the ASCII bytes of APP_KEY; the whole UTF-8 JSON is passed to Encode.
        byte[] teaKey = Encoding.ASCII.GetBytes(APP_KEY);

        Tea tea = new Tea();
        tea.Key = teaKey;
        byte[] encoded = tea.Encode(jsonBytes, 0, jsonBytes.Length);

        string data = StringToHexEncode(encoded);
        // Both values are lowercase hex with two characters per byte; the signature is the SHA1 of
        // the plain JSON followed by APP_SKEY, so it is always 40 characters.
        string sign = StringToHexEncode(StringToSha1(jsonInfo, APP_SKEY));

        string url = string.Format(baseUrl, data, sign);

        Debug.Log(url);
        StartCoroutine(SendHttpReq(url, action));
    }

    /// <summary>
    /// The callback runs for every parsed errno and is cleared afterwards, so each caller is told
    /// exactly once.
    /// </summary>
    private void RegisterCallBack(string msg)
    {
        //对注册返回数据进行解析
        m_registerCallBackInfo = JsonUtility.FromJson<RegisterCallBackInfo>(msg);
        if (m_registerCallBackInfo.errno.Equals(200))
        {
            Debug.Log(" RegisterCallBack success ");
            // Saves the user name returned by the server, not the one requested; for a quick
            // registration the requested name is empty.
            SaveAccountInfo(m_registerCallBackInfo.usrname, m_passWord);
        }
        else
        {
            Debug.Log(" RegisterCallBack failed");
        }
        if (m_registerCallback != null)
        {
            m_registerCallback(m_registerCallBackInfo);
            m_registerCallback = null;
        }
    }

    //登录-----------------------------
    public void TourLogin(LoginCallback callBack, HandShakeCallBack call)
    {
        m_loginCallback = callBack;
        // Reads the guest credentials that SaveAccountInfo wrote under QUICK. If none are saved,
        // both stay empty and StartLogin falls back to the cloud entries.
        m_loginAccount = PlayerPrefs.GetString("tourAccount");
        m_loginPasswd = PlayerPrefs.GetString("tourPassWord");
        m_loginType = LOGIN_TYPE.QUICK;
        HandShake(call);
    }

    public void Login(LoginCallback callBack, HandShakeCallBack call, string account = "", string passwd = "")
    {
        m_loginCallback = callBack;
        m_loginAccount = account;
        // The login panel is filled with the kept MD5; that one is used as it is, as when none is given.
        m_loginPasswd = passwd == PlayerPrefs.GetString("playerPassWord") ? string.Empty : passwd;
        m_loginType = LOGIN_TYPE.CLOUD;
        HandShake(call);
    }

    //登录
    public void StartLogin()
    {
        // Reads m_handShakeInfo.keepalive, so it must run only after a successful handshake;
        // HandShakeCallBack is its only caller.
        loginInfo = new LoginInfo();
        if (string.IsNullOrEmpty(m_salt))
            loginInfo.salt = GetRandomString(8, true, true, true, true);
        else
            loginInfo.salt = m_salt;

        if (string.IsNullOrEmpty(m_loginAccount))
            loginInfo.usrname = PlayerPrefs.GetString("playerAccount"); //从playerpref获取
        else
            loginInfo.usrname = m_loginAccount;

        // Both branches yield MD5(MD5(password) + salt), because playerPassWord already holds the
        // MD5. For example, password "abc" gives MD5(MD5("abc") + salt).
        if (string.IsNullOrEmpty(m_loginPasswd))
        {
            string passwd = PlayerPrefs.GetString("playerPassWord") + loginInfo.salt;
            loginInfo.passwd = StringToMD5(passwd);
        }
        else
        {
            string passwd = StringToMD5(m_loginPasswd) + loginInfo.salt;
            loginInfo.passwd = StringToMD5(passwd);
        }

        Debug.Log("loginInfo.passwd prepared");
        loginInfo.keepalive = m_handShakeInfo.keepalive;
        loginInfo.device = UnityEngine.SystemInfo.deviceUniqueIdentifier;
        loginInfo.appid = AppConst.AppID;
        loginInfo.channel = m_channel;
        Debug.Log("loginInfo keepalive -- " + loginInfo.keepalive);

        //上传数据
        //拼接url
        var str = JsonUtility.ToJson(loginInfo);
        CreateMsgInfo(GameConfig.Get("URL_SDK_LOGIN") + "login" + "?data={0}&sign={1}",
                      str,
                      LoginCallBack);
        //清掉上次保存的
        m_salt = string.Empty;
    }

    private void LoginCallBack(string msg)
    {
        m_loginCallBackInfo = JsonUtility.FromJson<LoginCallBackInfo>(msg);
        // Overwrites username with the name actually sent, so the caller sees that name.
        m_loginCallBackInfo.username = loginInfo.usrname;
        switch (m_loginCallBackInfo.errno)
        {
            case 200:
                Debug.Log(" LoginCallBack success ");
                //登陆成功，保存登陆数据
                SaveAccountInfo(loginInfo.usrname, m_loginPasswd);
                break;
            case 400:
                Debug.Log(" LoginCallBack failed" + m_loginCallBackInfo.what);
                // Relies on m_login having been created by InitSDK.
                m_login.EnterPlayerAccountPanel();
                break;
            case 401:
            case 449:
                m_login.EnterPlayerAccountPanel();
                // Errno 401 and 449 also keep the returned salt for the next StartLogin.
                m_salt = m_loginCallBackInfo.salt;
                Debug.Log(" LoginCallBack failed" + m_loginCallBackInfo.errno);
                Debug.Log(" LoginCallBack failed" + m_loginCallBackInfo.what);
                break;
            default:
                break;
        }
        // Runs for every errno, including unhandled ones, but not after an HTTP error.
        if (m_loginCallback != null)
        {
            m_loginCallback(m_loginCallBackInfo, m_handShakeInfo);
            m_loginCallback = null;
        }
        loginInfo = null;
    }

    private void SaveAccountInfo(string account, string password)
    {
        // A cloud account keeps its password hashed, while a guest password is kept as given. Any
        // other type writes only loginType, saved as the enum name.
        if (m_loginType == LOGIN_TYPE.CLOUD)
        {
            PlayerPrefs.SetString("playerAccount", account);
            // Only the password's MD5 is kept; an empty password means the kept MD5 was used.
            if (!string.IsNullOrEmpty(password))
                PlayerPrefs.SetString("playerPassWord", StringToMD5(password));
        }
        else if (m_loginType == LOGIN_TYPE.QUICK)
        {
            PlayerPrefs.SetString("tourAccount", account);
            PlayerPrefs.SetString("tourPassWord", password);
        }
        PlayerPrefs.SetString("loginType", m_loginType.ToString());
        PlayerPrefs.Save();
    }

    //握手
    public void HandShake(HandShakeCallBack call)
    {
        m_handShakeCallBack = call;
        // A plain GET with no data or signature; the reply goes to HandShakeCallBack.
        var url = GameConfig.Get("URL_SDK_LOGIN") + "handshake";
        StartCoroutine(SendHttpReq(url, HandShakeCallBack));
    }

    private void HandShakeCallBack(string msg)
    {
        m_handShakeInfo = JsonUtility.FromJson<HandShakeCallBackInfo>(msg);
        if (m_handShakeInfo.errno.Equals(200))
        {
            // The login request is already under way before the caller's handshake callback is
            // invoked.
            StartLogin();
            Debug.Log(" HandShakeCallBack success " + m_handShakeInfo.keepalive);
        }
        else
        {
            Debug.Log(" HandShakeCallBack Failed");
        }
        // Invoked even when the handshake fails. After an HTTP error nothing runs, and the stored
        // callback stays set until the next request replaces it.
        if (m_handShakeCallBack != null)
        {
            m_handShakeCallBack(m_handShakeInfo);
            m_handShakeCallBack = null;
        }
    }

    //修改密码
    public void ModifyPassWord(CommonCallback callBack, string usrname, string passwd, string newpasswd)
    {
        m_CommonCallback = callBack;
        var _info = new ModifyInfo();
        _info.passwd = StringToMD5(passwd);
        _info.new_passwd = StringToMD5(newpasswd);
        _info.usrname = usrname;
        // Kept so that a success can store the MD5 of the new password in playerPassWord.
        m_passWord = newpasswd;
        var str = JsonUtility.ToJson(_info);
        CreateMsgInfo(GameConfig.Get("URL_SDK_LOGIN") + "modify" + "?data={0}&sign={1}",
                      str,
                      ModifyPassWordCallBack);
    }

    private void ModifyPassWordCallBack(string msg)
    {
        m_commonCallBackInfo = JsonUtility.FromJson<CommonCallBackInfo>(msg);
        if (m_commonCallBackInfo.errno.Equals(200))
        {
            PlayerPrefs.SetString("playerPassWord", StringToMD5(m_passWord));
        }
        else
        {
            Debug.Log("---ModifyPassWordCallBack failed---");
        }
        if (m_CommonCallback != null)
        {
            m_CommonCallback(m_commonCallBackInfo);
            m_CommonCallback = null;
        }
    }

    //账号绑定
    public void AssignAccount(CommonCallback callBack, string account, string passwd, string oldAccount,
                              string oldPasswd)
    {
        var _info = new AssignInfo();
        m_CommonCallback = callBack;
        _info.guestpwd = StringToMD5(oldPasswd);
        _info.guestname = oldAccount;
        _info.passwd = StringToMD5(passwd);
        _info.usrname = account;
        m_playerAccount = account;
        m_passWord = passwd;
        var str = JsonUtility.ToJson(_info);
        CreateMsgInfo(GameConfig.Get("URL_SDK_LOGIN") + "assign" + "?data={0}&sign={1}",
                      str,
                      AssignAccountCallBack);
    }

    private void AssignAccountCallBack(string msg)
    {
        m_commonCallBackInfo = JsonUtility.FromJson<CommonCallBackInfo>(msg);
        if (m_commonCallBackInfo.errno.Equals(200))
        {
            // On success the saved login switches to the new cloud account.
            PlayerPrefs.SetString("playerPassWord", StringToMD5(m_passWord));
            PlayerPrefs.SetString("playerAccount", m_playerAccount);
            PlayerPrefs.SetString("loginType", LOGIN_TYPE.CLOUD.ToString());
            
            Debug.Log(" AssignAccountCallBack success --- ");
            
            // sdk绑定账户之后的情况下，游客登录信息就不能使用。从新登录时，当没有输入游客登录信息之前，进来假登录失败状态
            PlayerPrefs.SetString("tourAccount", string.Empty);
            PlayerPrefs.SetString("tourPassWord", string.Empty);
            PlayerPrefs.Save();
        }
        else
        {
            Debug.Log(" AssignAccountCallBack failed --- ");
        }
        if (m_CommonCallback != null)
        {
            m_CommonCallback(m_commonCallBackInfo);
            m_CommonCallback = null;
        }
    }

    #region 加密解密工具

    //md5加密
    private string StringToMD5(string passWord)
    {
        // ASCII encoding turns each non-ASCII character into '?' before hashing.
        Byte[] password = Encoding.ASCII.GetBytes(passWord);
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        password = md5.ComputeHash(password);
        string _password = string.Empty;

        for (int i = 0; i < password.Length; i++)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32 characters.
            _password += password[i].ToString("x2");
        }
        return _password;
    }

    //数组转16进制字符串
    private string StringToHexEncode(byte[] b)
    {
        string endString = String.Empty;
        foreach (byte v in b)
        {
            // High nibble first, then low; 0xAF becomes "a" then "f".
            endString += hexDigits[v >> 4];
            endString += hexDigits[v & 15];
        }
        return endString;
    }

    //sha1 加密text和key拼接的字符串
    private byte[] StringToSha1(string text, string key)
    {
        var sha1Cp = new SHA1CryptoServiceProvider();
        // The key is appended to the text before hashing, both encoded as UTF-8.
        var buffer = Encoding.UTF8.GetBytes(text + key);
        var cipherText = sha1Cp.ComputeHash(buffer);
        sha1Cp.Clear();
        sha1Cp.Dispose();
        Debug.Log(Encoding.Default.GetString(cipherText));
        return cipherText;
    }

    #endregion 加密解密工具

    #region HttpRequest

    private IEnumerator SendHttpReq(string url, SendCallback action)
    {
        var request = UnityWebRequest.Get(url);
        // Suspends the coroutine until the GET completes.
        yield return request.Send();

        // On an HTTP or network error the action is never called, so the pending caller's callback
        // is not invoked.
        if (request.isHttpError ||
            request.isNetworkError)
        {
            Debug.Log("HTTP请求失败: " + url + " Error:" + request.error);
            OnHttpError(request.error);
            yield break;
        }
        if (request.isDone)
        {
            // Receives the raw body text; every shown caller passes a non-null action.
            action(request.downloadHandler.text);
        }
    }

    private void OnHttpError(string error)
    {
        //message box 显示网络连接失败,显示 在主界面上
        if (m_login)
        {
            StartCoroutine(m_login.ShowTips("Network error, Please try again."));
            m_login.DelayCloseTips(1.5f);
        }
    }

    #endregion

    //获取随机字符串
    private string GetRandomString(int length, bool useNum = true, bool useLow = true, bool useUpp = true,
                                   bool useSpe = true)
    {
        //生成一个加密的随机数
        var arr = new byte[4];
        new RNGCryptoServiceProvider().GetBytes(arr);
        //生成一个指定范围的随机数
        var random = new System.Random(BitConverter.ToInt32(arr, 0));
        string s = null;
        string str_custom = string.Empty;
        // Enabling all groups gives 10 + 26 + 26 + 32 = 94 characters. With none enabled, Next(0,
        // 0) returns 0 and Substring throws; a length of 0 returns null.
        if (useNum)
        {
            str_custom += "0123456789";
        }
        if (useLow)
        {
            str_custom += "abcdefghijklmnopqrstuvwxyz";
        }
        if (useUpp)
        {
            str_custom += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        }
        if (useSpe)
        {
            str_custom += "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~";
        }
        for (int i = 0; i < length; i++)
        {
            s += str_custom.Substring(random.Next(0, str_custom.Length), 1);
        }
        return s;
    }
}

/// <summary>
/// Serialized by JsonUtility, so the field names are the JSON keys sent to the server, and renaming
/// one changes the request.
/// </summary>
public class RegisterInfo
{
    public string device = string.Empty;
    public string usrname = string.Empty;
    public string passwd = string.Empty;
}

/// <summary>
/// Parsed from the register reply; errno 200 means success.
/// </summary>
public class RegisterCallBackInfo
{
    public int errno; //状态
    public string usrname = string.Empty;
    public string what = string.Empty; //错误信息
}

/// <summary>
/// The keepalive is copied into LoginInfo by StartLogin.
/// </summary>
public class HandShakeCallBackInfo
{
    public int errno;
    public string keepalive = string.Empty;
}

/// <summary>
/// Its JSON is the encoded data of the login request.
/// </summary>
public class LoginInfo
{
    public string salt = string.Empty;
    public string passwd = string.Empty; //MD5(MD5(用户密码) + salt)
    public string keepalive = string.Empty; //握手返回的keepalive
    public string usrname = string.Empty;
    public string device = string.Empty;
    public string appid = string.Empty;
    public string channel = string.Empty;
}

/// <summary>
/// Field names must match the reply's JSON keys; keys with no matching field are ignored by
/// JsonUtility.
/// </summary>
public class LoginCallBackInfo
{
    public int errno; //状态
    public string timestamp = string.Empty; //过期时间戳，整数
    public string token = string.Empty; //一般的用户登陆token
    public string salt = string.Empty; //salt 401时返回，status=449也返回salt
    public string what = string.Empty; //错误信息
    public string username = string.Empty; //登陆账号
    public string id = string.Empty; //账户id
}

/// <summary>
/// Both passwords are MD5 hex before sending.
/// </summary>
public class ModifyInfo
{
    public string passwd = string.Empty;
    public string new_passwd = string.Empty;
    public string usrname = string.Empty;
}

/// <summary>
/// Shared by the modify and assign replies; errno 200 means success.
/// </summary>
public class CommonCallBackInfo
{
    public int errno;
    public string what = string.Empty;
}

/// <summary>
/// Serialized as the payload of the assign request.
/// </summary>
public class AssignInfo
{
    public string guestpwd = string.Empty; //旧账户密码
    public string passwd = string.Empty; //新账户密码
    public string guestname = string.Empty; //旧账户名
    public string usrname = string.Empty;
}
