/*
 * Drives a Unity login screen made of child panels: a login-way chooser, account login,
 * registration, quick (tour) login, password change, account assignment, and a tips overlay. Awake
 * runs Init, which finds every widget by hierarchy path and then wires button listeners. InitSDK
 * picks the first panel to show, either from BaseLogin's SDKState or from the "loginType" value
 * saved in PlayerPrefs. Each request goes through the BaseLogin singleton with a callback.
 * ShowSDKStateInfo records the state and shows progress text, and each callback calls CloseTips,
 * shows a result tip and switches panels. PlayerPrefs keys for saved player and tour credentials
 * are read across several methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each panel field below is a child GameObject that the Enter/Exit methods toggle with SetActive;
/// only the panels named in a method change, the rest keep their state.
/// </summary>
public class Login : MonoBehaviour
{
    /// <summary>
    /// Chooser panel holding the three login-way buttons; it is the fallback shown when no saved
    /// login type applies or a third-party login ends without success.
    /// </summary>
    private GameObject m_loginWayObj;
    private GameObject m_loginObj;
    private GameObject m_registerObj;
    private GameObject m_quickLoginObj;
    private GameObject m_changePasswdObj;
    private GameObject m_assignAccountObj;
    /// <summary>
    /// Overlay holding two texts: m_infoText for progress from ShowSDKStateInfo and m_stateText for
    /// timed results from ShowTips; ShowTips hides the overlay only when the progress text is no
    /// longer active.
    /// </summary>
    private GameObject m_infoTipsObj;
    private Text m_infoText;
    private Text m_stateText;

    private Button m_loginWayBtn1;
    private Button m_loginWayBtn2;
    private Button m_loginWayBtn3;

    private Button m_loginExitBtn;
    private Button m_loginQuickBtn;
    private Button m_loginStartBtn;
    private Button m_onekeyRegisterBtn;
    private Button m_onekeyPasswordBtn;

    private InputField m_loginAccountInput;
    private InputField m_loginPasswdInput;

    private Button m_registerBackBtn;
    private Button m_registerBtn;

    private InputField m_registerAccountInput;
    private InputField m_registerPasswdInput;

    /// <summary>
    /// When on, the register password field shows plain text; when off, it is masked.
    /// </summary>
    private Toggle m_showPasswdToggle;

    private Button m_quickLoginExitBtn;
    private Button m_quickLoginBtn;
    private Button m_quickRegisterBtn;
    /// <summary>
    /// Filled by EnterQuickLoginPanel with exactly one option built from the saved tour account.
    /// </summary>
    private Dropdown m_dropdown;

    private Button m_changePasswdSureBtn;
    private Button m_changePasswdCancelBtn;
    private Button m_changePasswdCloseBtn;
    private InputField m_changePasswdAccountInput;
    private InputField m_changePasswdOldPasswdInput;
    private InputField m_changePasswdNewPasswdInput;
    private InputField m_changePasswdConfirmNewPasswdInput;

    private Button m_assignCloseBtn;
    private Button m_assignCancelBtn;
    private Button m_assignBtn;
    private InputField m_assignAccountInput;
    private InputField m_assignPasswdInput;
    private InputField m_assignNewPasswdInput;

    /// <summary>
    /// Name of the Lua function that langstr passes to Util.InvokeLuaFunction for every localized
    /// string.
    /// </summary>
    private const string METHOD_NAME = "langmanager.get_one";

    /// <summary>
    /// Awake runs once when the component loads, so all lookups and listeners are in place before
    /// any later call to InitSDK or the other public methods.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // Every path must exist under this transform; Find returns null for a missing child and
        // the member access then throws, which stops Init before AddEventListener runs.
        this.m_assignAccountObj = this.transform.Find("assignAccount").gameObject;
        this.m_loginWayObj = this.transform.Find("loginway").gameObject;
        this.m_loginObj = this.transform.Find("login").gameObject;
        this.m_registerObj = this.transform.Find("register").gameObject;
        this.m_quickLoginObj = this.transform.Find("quicklogin").gameObject;
        this.m_changePasswdObj = this.transform.Find("changepassword").gameObject;
        this.m_infoTipsObj = this.transform.Find("sdkInfoTips").gameObject;
        this.m_infoText = this.transform.Find("sdkInfoTips/infoText").GetComponent<Text>();
        this.m_stateText = this.transform.Find("sdkInfoTips/stateText ").GetComponent<Text>();

        this.m_changePasswdSureBtn = this.transform.Find("changepassword/sureBtn").GetComponent<Button>();
        this.m_changePasswdCancelBtn = this.transform.Find("changepassword/cancelBtn").GetComponent<Button>();
        this.m_changePasswdCloseBtn = this.transform.Find("changepassword/exitBtn").GetComponent<Button>();
        this.m_changePasswdAccountInput = this.transform.Find("changepassword/account").GetComponent<InputField>();
        this.m_changePasswdOldPasswdInput = this.transform.Find("changepassword/password").GetComponent<InputField>();
        this.m_changePasswdNewPasswdInput = this.transform.Find("changepassword/password1").GetComponent<InputField>();
        this.m_changePasswdConfirmNewPasswdInput = this.transform.Find("changepassword/password2").GetComponent<InputField>();

        this.m_quickLoginExitBtn = this.transform.Find("quicklogin/exitBtn").GetComponent<Button>();
        this.m_quickLoginBtn = this.transform.Find("quicklogin/startBtn").GetComponent<Button>();
        this.m_quickRegisterBtn = this.transform.Find("quicklogin/quickBtn").GetComponent<Button>();
        this.m_dropdown = this.transform.Find("quicklogin/Dropdown").GetComponent<Dropdown>();


        this.m_loginWayBtn1 = this.transform.Find("loginway/loginway1").GetComponent<Button>();
        this.m_loginWayBtn2 = this.transform.Find("loginway/loginway2").GetComponent<Button>();
        this.m_loginWayBtn3 = this.transform.Find("loginway/loginway3").GetComponent<Button>();

        this.m_loginExitBtn = this.transform.Find("login/exitBtn").GetComponent<Button>();
        this.m_loginQuickBtn = this.transform.Find("login/quickBtn").GetComponent<Button>();
        this.m_loginStartBtn = this.transform.Find("login/startBtn").GetComponent<Button>();
        this.m_onekeyRegisterBtn = this.transform.Find("login/onekeyRegister").GetComponent<Button>();
        this.m_onekeyPasswordBtn = this.transform.Find("login/onekeyPassword").GetComponent<Button>();
        this.m_loginAccountInput = this.transform.Find("login/account").GetComponent<InputField>();
        this.m_loginPasswdInput = this.transform.Find("login/password").GetComponent<InputField>();

        this.m_registerBackBtn = this.transform.Find("register/backBtn").GetComponent<Button>();
        this.m_registerBtn = this.transform.Find("register/overBtn").GetComponent<Button>();
        this.m_registerAccountInput = this.transform.Find("register/account").GetComponent<InputField>();
        this.m_registerPasswdInput = this.transform.Find("register/password").GetComponent<InputField>();
        this.m_showPasswdToggle = this.transform.Find("register/toggle").GetComponent<Toggle>();
        // Set before AddEventListener attaches OnValueChanged, so this initial value does not
        // trigger that handler.
        this.m_showPasswdToggle.isOn = true;


        this.m_assignCloseBtn = this.transform.Find("assignAccount/exitBtn").GetComponent<Button>();
        this.m_assignCancelBtn = this.transform.Find("assignAccount/cancelBtn").GetComponent<Button>();
        this.m_assignBtn = this.transform.Find("assignAccount/sureBtn").GetComponent<Button>();
        this.m_assignAccountInput = this.transform.Find("assignAccount/account").GetComponent<InputField>();
        this.m_assignPasswdInput = this.transform.Find("assignAccount/password1").GetComponent<InputField>();
        this.m_assignNewPasswdInput = this.transform.Find("assignAccount/password2").GetComponent<InputField>();
        // Must come last in Init because it dereferences every button and toggle field assigned
        // above.
        AddEventListener();
    }

    /// <summary>
    /// Several buttons share one handler: two buttons start SendQuickRegisterReq, two call
    /// ExitLoginPanel, two call CancelModifyPasswd and two call ExitAssignAccountPanel.
    /// </summary>
    private void AddEventListener()
    {
        this.m_changePasswdSureBtn.onClick.AddListener(ConfirmModifyPasswd);
        this.m_changePasswdCancelBtn.onClick.AddListener(CancelModifyPasswd);
        this.m_changePasswdCloseBtn.onClick.AddListener(CancelModifyPasswd);


        this.m_registerBackBtn.onClick.AddListener(ExitAccountRegisterPanel);
        this.m_registerBtn.onClick.AddListener(SendAccountRegisterReq);

        this.m_quickLoginExitBtn.onClick.AddListener(ExitLoginPanel);
        this.m_quickLoginBtn.onClick.AddListener(QuickLogin);
        // The quick-login panel's second button leads to the assign panel rather than a new
        // registration.
        this.m_quickRegisterBtn.onClick.AddListener(EnterAssginAccountPanel);

        // The chooser's buttons map in order to tour/quick login, account login, and the FBClient
        // login.
        this.m_loginWayBtn1.onClick.AddListener(SendQuickRegisterReq);
        this.m_loginWayBtn2.onClick.AddListener(EnterPlayerAccountPanel);
        this.m_loginWayBtn3.onClick.AddListener(EnterFBLoginPanel);


        this.m_loginExitBtn.onClick.AddListener(ExitLoginPanel);
        this.m_loginQuickBtn.onClick.AddListener(EnterRegisterPanel);
        this.m_loginStartBtn.onClick.AddListener(SendAccountLoginReq);
        this.m_onekeyRegisterBtn.onClick.AddListener(SendQuickRegisterReq);
        this.m_onekeyPasswordBtn.onClick.AddListener(EnterModifyPasswdPanel);

        this.m_showPasswdToggle.onValueChanged.AddListener(OnValueChanged);
        this.m_assignCloseBtn.onClick.AddListener(ExitAssignAccountPanel);
        this.m_assignCancelBtn.onClick.AddListener(ExitAssignAccountPanel);
        this.m_assignBtn.onClick.AddListener(SendAssignAccountReq);

    }
    /// <summary>
    /// Clears the onClick listeners that AddEventListener attached to each button, using the same
    /// fields Init assigned.
    /// </summary>
    void OnDestroy()
    {
        this.m_changePasswdSureBtn.onClick.RemoveAllListeners();
        this.m_changePasswdCancelBtn.onClick.RemoveAllListeners();
        this.m_changePasswdCloseBtn.onClick.RemoveAllListeners();

        this.m_registerBackBtn.onClick.RemoveAllListeners();
        this.m_registerBtn.onClick.RemoveAllListeners();

        this.m_quickLoginExitBtn.onClick.RemoveAllListeners();
        this.m_quickLoginBtn.onClick.RemoveAllListeners();
        this.m_quickRegisterBtn.onClick.RemoveAllListeners();


        this.m_loginWayBtn1.onClick.RemoveAllListeners();
        this.m_loginWayBtn2.onClick.RemoveAllListeners();
        this.m_loginWayBtn3.onClick.RemoveAllListeners();


        this.m_loginExitBtn.onClick.RemoveAllListeners();
        this.m_loginQuickBtn.onClick.RemoveAllListeners();
        this.m_loginStartBtn.onClick.RemoveAllListeners();
        this.m_onekeyRegisterBtn.onClick.RemoveAllListeners();
        this.m_onekeyPasswordBtn.onClick.RemoveAllListeners();

        this.m_assignCloseBtn.onClick.RemoveAllListeners();
        this.m_assignCancelBtn.onClick.RemoveAllListeners();
        this.m_assignBtn.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// Reads the toggle's isOn rather than the parameter; both carry the same value when Unity
    /// raises onValueChanged.
    /// </summary>
    void OnValueChanged(bool b)
    {
        if (this.m_showPasswdToggle.isOn)
            this.m_registerPasswdInput.contentType = InputField.ContentType.Standard;
        else
            this.m_registerPasswdInput.contentType = InputField.ContentType.Password;

        // Returns focus to the password field after its content type changes so typing can
        // continue there.
        this.m_registerPasswdInput.Select();
    }

    /// <summary>
    /// SDKState takes priority over the saved login type: SDK_ASSIGN opens the assign panel,
    /// SDK_ACCOUNTCHANGE opens the login panel with the saved account, SDK_LOGOUT logs out of
    /// FBClient and shows the chooser. Only other states fall through to PlayerPrefs.
    /// </summary>
    public void InitSDK()
    {
        if (BaseLogin.GetInstance().SDKState == SDK_STATE.SDK_ASSIGN)
        {
            EnterAssginAccountPanel();
        }
        else if (BaseLogin.GetInstance().SDKState == SDK_STATE.SDK_ACCOUNTCHANGE)
        {
            EnterAccountChangePanel();
        }
        else if (BaseLogin.GetInstance().SDKState == SDK_STATE.SDK_LOGOUT)
        {
            FBClient.Logout();
            this.m_loginWayObj.SetActive(true);
        }
        else
        {

            // PlayerPrefs.GetString returns an empty string when the key has never been saved,
            // which leads to the chooser below.
            string loginType = PlayerPrefs.GetString("loginType");

            if (string.IsNullOrEmpty(loginType))
            {
                this.m_loginWayObj.SetActive(true);
                return;
            }
            // The saved value must equal an enum member name; for example "QUICK" opens the quick
            // panel and starts a tour login at once. A non-empty value matching no branch
            // activates no panel.
            if (loginType == LOGIN_TYPE.CLOUD.ToString())
            {
                EnterPlayerAccountPanel();
                // EnterPlayerAccountPanel fills the inputs only when both saved credentials exist;
                // if they are missing, SendAccountLoginReq's checks show a tip and no request is
                // sent.
                SendAccountLoginReq();
            }
            else if (loginType == LOGIN_TYPE.QUICK.ToString())
            {
                EnterQuickLoginPanel();
                QuickLogin();
            }
            else if (loginType == LOGIN_TYPE.FACEBOOK.ToString())
            {
                EnterFBLoginPanel();
            }
        }
    }

    /// <summary>
    /// Handshake callback handed to both Login and TourLogin. On 200 it shows tip login117 and
    /// leaves the progress overlay up; on any other code it closes the progress text first, then
    /// shows login118.
    /// </summary>
    private void InitSDKCallBack(HandShakeCallBackInfo info)
    {
        if (info.errno.Equals(200))
        {
            StartCoroutine(ShowTips(langstr("login117")));
        }
        else
        {
            CloseTips();
            StartCoroutine(ShowTips(langstr("login118")));
        }

    }

    private void SendAccountRegisterReq()
    {

        // The password is checked before the account, so with both fields empty the user sees
        // login119.
        if (string.IsNullOrEmpty(this.m_registerPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login119")));
            return;
        }
        if (string.IsNullOrEmpty(this.m_registerAccountInput.text))
        {
            StartCoroutine(ShowTips(langstr("login120")));

            return;

        }

        // Progress is shown and SDKState set to SDK_REGISTER before the request;
        // AccountRegisterCallBack clears it with CloseTips.
        ShowSDKStateInfo(SDK_STATE.SDK_REGISTER);
        BaseLogin.GetInstance().RegisterAccount(AccountRegisterCallBack, this.m_registerAccountInput.text, this.m_registerPasswdInput.text);
    }

    /// <summary>
    /// Codes: 200 reports to AJClient, shows login122 and moves to the account login panel; 409
    /// shows login123; anything else shows login124 and logs the code and message.
    /// </summary>
    private void AccountRegisterCallBack(RegisterCallBackInfo info)
    {
        CloseTips();

        if (info.errno.Equals(200))
        {
            AJClient.CreateAccount();
            StartCoroutine(ShowTips(langstr("login122")));
            EnterPlayerAccountPanel();

        }
        else if (info.errno.Equals(409))
        {
            StartCoroutine(ShowTips(langstr("login123")));

            Debug.Log("This account has been used…");
        }
        else
        {
            string errorInfo = string.Format("账号注册失败 error code: {0} error msg :{1}", info.errno, info.what);
            StartCoroutine(ShowTips(langstr("login124")));

            Debug.Log("Account register failed…" + errorInfo);
        }
    }

    /// <summary>
    /// Hides quick login and clears all three assign inputs so values from an earlier visit are not
    /// reused.
    /// </summary>
    public void EnterAssginAccountPanel()
    {
        this.m_quickLoginObj.SetActive(false);
        this.m_assignAccountObj.SetActive(true);
        this.m_assignAccountInput.text = string.Empty;
        this.m_assignNewPasswdInput.text = string.Empty;
        this.m_assignPasswdInput.text = string.Empty;
    }

    private void ExitAccountRegisterPanel()
    {
        this.m_registerObj.SetActive(false);
        this.m_loginObj.SetActive(true);
    }

    /// <summary>
    /// Prefills the account from saved "playerAccount" (empty if never saved) and clears all three
    /// password fields.
    /// </summary>
    private void EnterModifyPasswdPanel()
    {

        this.m_loginObj.SetActive(false);
        this.m_changePasswdObj.SetActive(true);
        this.m_changePasswdAccountInput.text = PlayerPrefs.GetString("playerAccount");
        this.m_changePasswdOldPasswdInput.text = string.Empty;
        this.m_changePasswdNewPasswdInput.text = string.Empty;
        this.m_changePasswdConfirmNewPasswdInput.text = string.Empty;
    }

    private void EnterRegisterPanel()
    {
        this.m_registerObj.SetActive(true);
        this.m_loginObj.SetActive(false);
    }

    /// <summary>
    /// Same validation order as registration: password first, then account. Both callbacks are
    /// passed, so the handshake result and the login result arrive separately.
    /// </summary>
    private void SendAccountLoginReq()
    {
        if (string.IsNullOrEmpty(this.m_loginPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login119")));
            return;
        }

        if (string.IsNullOrEmpty(this.m_loginAccountInput.text))
        {
            StartCoroutine(ShowTips(langstr("login120")));
            return;
        }

        ShowSDKStateInfo(SDK_STATE.SDK_LOGIN);
        BaseLogin.GetInstance().Login(AccountLoginCallBack, InitSDKCallBack, this.m_loginAccountInput.text, this.m_loginPasswdInput.text);
    }

    /// <summary>
    /// Also reached from the 449 login error; keeps the saved account but always clears the
    /// password so it must be retyped.
    /// </summary>
    public void EnterAccountChangePanel()
    {
        this.m_loginWayObj.SetActive(false);
        this.m_registerObj.SetActive(false);
        this.m_changePasswdObj.SetActive(false);
        this.m_assignAccountObj.SetActive(false);
        this.m_loginObj.SetActive(true);

        this.m_loginAccountInput.text = PlayerPrefs.GetString("playerAccount");
        this.m_loginPasswdInput.text = string.Empty;
    }

    /// <summary>
    /// Shared by account login and tour login (QuickLogin). On 200 it forwards the session to
    /// SDKClient and calls DestorySDK. 449 opens the account-change panel, and 408, 403 and 401
    /// each map to their own tip.
    /// </summary>
    private void AccountLoginCallBack(LoginCallBackInfo info, HandShakeCallBackInfo handInfo)
    {
        CloseTips();
        if (info.errno.Equals(200))
        {
            StartCoroutine(ShowTips(langstr("login127")));
            // Message format is "LOGIN_SUCCEED|token,id,timestamp,deviceId"; e.g. token "abc", id
            // 7, timestamp 100 gives "LOGIN_SUCCEED|abc,7,100," followed by the device's unique
            // identifier.
            string netMsg = string.Format("{0}|{1},{2},{3},{4}", "LOGIN_SUCCEED", info.token, info.id, info.timestamp, SystemInfo.deviceUniqueIdentifier);
            SDKClient.GetInstance().OnMessage(netMsg);
            BaseLogin.GetInstance().DestorySDK();
            Debug.Log("SDK login success");
        }
        else if (info.errno.Equals(449))
        {
            EnterAccountChangePanel();
            StartCoroutine(ShowTips(langstr("login147")));

        }
        else if (info.errno.Equals(408))
        {
            StartCoroutine(ShowTips(langstr("login128")));
        }
        else if (info.errno.Equals(403))
        {
            StartCoroutine(ShowTips(langstr("login129")));

        }
        else if (info.errno.Equals(401))
        {
            StartCoroutine(ShowTips(langstr("login130")));

        }
        else
        {
            string errorInfo = string.Format("SDK login failed error code:{0} error msg:{1}", info.errno, info.what);
            StartCoroutine(ShowTips(langstr("login131")));
            Debug.Log(" AccountLoginCallBack --- " + errorInfo);
        }
    }

    private void ExitLoginPanel()
    {
        this.m_loginObj.SetActive(false);
        this.m_quickLoginObj.SetActive(false);
        this.m_loginWayObj.SetActive(true);

    }

    /// <summary>
    /// LoginType is set before FBClient.Login so that EnterFBLoginPanelEnd can persist it as
    /// "loginType" on success.
    /// </summary>
    private void EnterFBLoginPanel()
    {

        this.m_loginWayObj.SetActive(false);
        BaseLogin.GetInstance().LoginType = LOGIN_TYPE.FACEBOOK;
        FBClient.Login(EnterFBLoginPanelEnd);
    }

    /// <summary>
    /// Expects "code|payload": "0" is success, "1" is failure with a message, and any other code
    /// just returns to the chooser. For "0" and "1" strs[1] is read directly, so the result must
    /// contain a '|'.
    /// </summary>
    private void EnterFBLoginPanelEnd(string result)
    {
        string[] strs = result.Split('|');
        if (strs[0] == "0")
        {
            StartCoroutine(ShowTips(langstr("login132")));
            PlayerPrefs.SetString("loginType", BaseLogin.GetInstance().LoginType.ToString());
            PlayerPrefs.Save();
            // For example a result of "0|xyz" splits to {"0","xyz"} and sends
            // "FACEBOOK_LOGIN|xyz".
            SDKClient.GetInstance().OnMessage("FACEBOOK_LOGIN|" + strs[1]);
            BaseLogin.GetInstance().DestorySDK();
            AJClient.FBLogin();
        }
        else if (strs[0] == "1")
        {
            StartCoroutine(ShowTips(langstr("login133") + strs[1]));
            this.m_loginWayObj.SetActive(true);
        }
        else
        {
            this.m_loginWayObj.SetActive(true);
        }
    }

    /// <summary>
    /// If both tour credentials are already saved, no request is made and the quick panel opens for
    /// a tour login. Otherwise it registers with empty account and password, and
    /// QuickRegisterCallBack handles the result.
    /// </summary>
    private void SendQuickRegisterReq()
    {
        string tourAccount = PlayerPrefs.GetString("tourAccount");
        string tourPasswd = PlayerPrefs.GetString("tourPassWord");

        if (!string.IsNullOrEmpty(tourAccount) && !string.IsNullOrEmpty(tourPasswd))
        {
            EnterQuickLoginPanel();
        }
        else
        {
            BaseLogin.GetInstance().RegisterAccount(QuickRegisterCallBack, string.Empty, string.Empty);
            ShowSDKStateInfo(SDK_STATE.SDK_REGISTER);
        }
    }

    /// <summary>
    /// On success the quick panel is built from whatever "tourAccount" holds in PlayerPrefs at that
    /// moment; any failure code shows login134.
    /// </summary>
    private void QuickRegisterCallBack(RegisterCallBackInfo info)
    {
        CloseTips();
        if (info.errno.Equals(200))
        {
            StartCoroutine(ShowTips(langstr("login122")));
            EnterQuickLoginPanel();

        }
        else
        {
            StartCoroutine(ShowTips(langstr("login134")));

        }
    }

    /// <summary>
    /// Builds a one-item dropdown: the login135 text is used as a format string with {0} replaced
    /// by the saved tour account (empty when none is saved). Setting value to 0 selects that single
    /// item.
    /// </summary>
    private void EnterQuickLoginPanel()
    {
        this.m_loginWayObj.SetActive(false);
        this.m_assignAccountObj.SetActive(false);
        this.m_quickLoginObj.SetActive(true);

        string tourAccount = PlayerPrefs.GetString("tourAccount");

        List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
        Dropdown.OptionData optionData = new Dropdown.OptionData();
        optionData.text = string.Format(langstr("login135"), tourAccount);
        list.Add(optionData);

        this.m_dropdown.options = list;
        this.m_dropdown.value = 0;

    }

    /// <summary>
    /// Leads to the account login panel with both inputs cleared, not back to quick login.
    /// </summary>
    private void ExitAssignAccountPanel()
    {
        this.m_assignAccountObj.SetActive(false);
        this.m_loginObj.SetActive(true);
        this.m_loginAccountInput.text = string.Empty;
        this.m_loginPasswdInput.text = string.Empty;
    }

    /// <summary>
    /// Hides every other panel. Saved credentials overwrite the inputs only when both account and
    /// password exist; otherwise the fields keep their current text.
    /// </summary>
    public void EnterPlayerAccountPanel()
    {
        this.m_loginWayObj.SetActive(false);
        this.m_registerObj.SetActive(false);
        this.m_changePasswdObj.SetActive(false);
        this.m_assignAccountObj.SetActive(false);
        this.m_quickLoginObj.SetActive(false);
        this.m_loginObj.SetActive(true);

        string userAccount = PlayerPrefs.GetString("playerAccount");
        string userPasswd = PlayerPrefs.GetString("playerPassWord");

        if (!string.IsNullOrEmpty(userAccount) && !string.IsNullOrEmpty(userPasswd))
        {
            this.m_loginAccountInput.text = userAccount;
            this.m_loginPasswdInput.text = userPasswd;
        }
    }

    /// <summary>
    /// Starts a tour login that reuses AccountLoginCallBack and InitSDKCallBack; it sets SDK_INIT
    /// progress after the request call.
    /// </summary>
    private void QuickLogin()
    {
        BaseLogin.GetInstance().TourLogin(AccountLoginCallBack, InitSDKCallBack);
        ShowSDKStateInfo(SDK_STATE.SDK_INIT);
    }


    /// <summary>
    /// Checks run in order: account present, all three passwords present, then new and confirm
    /// equal by case-sensitive ordinal comparison. The first failure shows its tip and returns.
    /// </summary>
    private void ConfirmModifyPasswd()
    {
        if (string.IsNullOrEmpty(this.m_changePasswdAccountInput.text))
        {
            StartCoroutine(ShowTips(langstr("login136")));
            return;
        }

        if (string.IsNullOrEmpty(this.m_changePasswdOldPasswdInput.text) || string.IsNullOrEmpty(this.m_changePasswdNewPasswdInput.text) ||
            string.IsNullOrEmpty(this.m_changePasswdConfirmNewPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login119")));
            return;
        }

        if (!this.m_changePasswdNewPasswdInput.text.Equals(this.m_changePasswdConfirmNewPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login126")));
            return;
        }

        // The confirm field is sent as the new password; the check above guarantees it equals the
        // new-password field.
        BaseLogin.GetInstance().ModifyPassWord(ModifyPasswdCallBack, this.m_changePasswdAccountInput.text, this.m_changePasswdOldPasswdInput.text, this.m_changePasswdConfirmNewPasswdInput.text);
        ShowSDKStateInfo(SDK_STATE.SDK_MODIFY);
    }

    /// <summary>
    /// On 200 it shows login138 and moves to the account login panel. 401 reuses login130, the same
    /// tip as a 401 on login; other codes show login148 and log the code.
    /// </summary>
    private void ModifyPasswdCallBack(CommonCallBackInfo info)
    {
        CloseTips();
        if (info.errno.Equals(200))
        {
            StartCoroutine(ShowTips(langstr("login138")));

            EnterPlayerAccountPanel();
        }
        else
        {
            if (info.errno.Equals(401))
            {
                StartCoroutine(ShowTips(langstr("login130")));

            }
            else
            {
                StartCoroutine(ShowTips(langstr("login148")));

            }
            string errorInfo = string.Format("密码修改失败 error code{0}", info.errno);
            Debug.Log(" ModifyPasswdCallBack ---" + errorInfo);
        }
    }

    /// <summary>
    /// Password1 and password2 must match. The request also passes the saved tour account and
    /// password, which are empty strings if never saved.
    /// </summary>
    private void SendAssignAccountReq()
    {
        if (string.IsNullOrEmpty(this.m_assignAccountInput.text))
        {
            StartCoroutine(ShowTips(langstr("login136")));
            return;
        }

        if (string.IsNullOrEmpty(this.m_assignPasswdInput.text) || string.IsNullOrEmpty(this.m_assignNewPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login119")));
            return;
        }

        if (!this.m_assignNewPasswdInput.text.Equals(this.m_assignPasswdInput.text))
        {
            StartCoroutine(ShowTips(langstr("login126")));
            return;
        }

        BaseLogin.GetInstance().AssignAccount(AssignAccountCallBack, this.m_assignAccountInput.text, this.m_assignNewPasswdInput.text, PlayerPrefs.GetString("tourAccount"), PlayerPrefs.GetString("tourPassWord"));
        ShowSDKStateInfo(SDK_STATE.SDK_ASSIGN);
    }

    /// <summary>
    /// 401 shows login140 and other failures show login141; both failure paths log the code and
    /// message.
    /// </summary>
    private void AssignAccountCallBack(CommonCallBackInfo info)
    {
        CloseTips();
        if (info.errno.Equals(200))
        {
            StartCoroutine(ShowTips(langstr("login139")));
            EnterPlayerAccountPanel();
        }
        else
        {
            string errorInfo = string.Format("账号绑定失败 error code:{0} error msg:{1}", info.errno, info.what);
            if (info.errno.Equals(401))
            {
                StartCoroutine(ShowTips(langstr("login140")));
            }
            else
            {
                StartCoroutine(ShowTips(langstr("login141")));
            }
            Debug.Log(" AssignAccountCallBack -- " + errorInfo);
        }
    }

    private void CancelModifyPasswd()
    {
        this.m_changePasswdObj.SetActive(false);
        this.m_loginObj.SetActive(true);
    }

    /// <summary>
    /// Writing SDKState here means InitSDK later branches on the last request started; e.g. after
    /// SendAssignAccountReq it would reopen the assign panel.
    /// </summary>
    private void ShowSDKStateInfo(SDK_STATE state)
    {
        BaseLogin.GetInstance().SDKState = state;
        string info = string.Empty;
        // States without a case, such as SDK_ACCOUNTCHANGE or SDK_LOGOUT, leave info empty, so the
        // overlay appears with blank progress text.
        switch (state)
        {
            case SDK_STATE.SDK_INIT:
                info = langstr("login142");
                break;
            case SDK_STATE.SDK_ASSIGN:
                info = langstr("login143");
                break;
            case SDK_STATE.SDK_LOGIN:
                info = langstr("login144");
                break;
            case SDK_STATE.SDK_MODIFY:
                info = langstr("login145");
                break;
            case SDK_STATE.SDK_REGISTER:
                info = langstr("login146");
                break;
        }
        this.m_infoTipsObj.SetActive(true);

        this.m_infoText.text = info;
        this.m_infoText.gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the whole overlay, including any ShowTips text still showing. Callbacks call this
    /// before ShowTips, which then reopens the overlay for the result.
    /// </summary>
    private void CloseTips()
    {
        this.m_infoTipsObj.SetActive(false);
        this.m_infoText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits the given seconds of scaled game time, then hides the overlay and progress text the
    /// same way CloseTips does.
    /// </summary>
    private IEnumerator StartCloseTips(float time)
    {
        yield return new WaitForSeconds(time);
        CloseTips();
    }
    /// <summary>
    /// Public entry point that starts StartCloseTips on this component, so the delay ends early if
    /// the component's coroutines are stopped.
    /// </summary>
    public void DelayCloseTips(float time)
    {
        StartCoroutine(StartCloseTips(time));
    }

    /// <summary>
    /// 判断是否是手机号
    /// </summary>
    public static bool IsMobilePhone(string input)
    {
        // Accepts only a string of 7 to 11 digits: "1234567" matches, while "123456" and
        // "123-4567" do not; a null input makes IsMatch throw ArgumentNullException.
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^\d{7,11}$");
        return regex.IsMatch(input);
    }

    /// <summary>
    /// Tips started close together share m_stateText: the later one replaces the text, and the
    /// earlier coroutine still hides it when its 1.5 seconds expire.
    /// </summary>
    public IEnumerator ShowTips(string content)
    {
        m_stateText.text = content;
        m_infoTipsObj.SetActive(true);
        this.m_stateText.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        this.m_stateText.gameObject.SetActive(false);
        // While a progress message from ShowSDKStateInfo is still active, the overlay stays
        // visible after the tip text hides.
        if (!this.m_infoText.IsActive())
        {
            m_infoTipsObj.SetActive(false);
        }
    }

    /// <summary>
    ///读取lua表 获得lua里的字典  通过传入索引index  获得对应文本信息 
    /// </summary>
    public static string langstr(string index)
    {
        // Passes the key straight to the Lua function named by METHOD_NAME and returns its string
        // unchanged; keys such as "login119" are resolved only on the Lua side.
        return Util.InvokeLuaFunction<string, string>(METHOD_NAME, index);
    }
}
