/*
 * Drives the login screens end to end through the Game helpers. Each test reopens the screen,
 * clicks and types into panels addressed by path, runs frames with Game.RunUntil until a condition
 * holds, and then checks three things: tips by their language key, values saved in PlayerPrefs,
 * and notifications recorded in Game.Notes. Account names that must be new get a random suffix,
 * because the game server keeps its accounts in memory and answers a taken name with errno 409.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    /// <summary>
    /// Text of the tip label under sdkInfoTips, which the Facebook and network-error tests poll
    /// until the expected message appears.
    /// </summary>
    static string TipText
    {
        get { return Game.Get<Text>("sdkInfoTips/stateText ").text; }
    }

    /// <summary>
    /// Takes the first login way, expects tip login122, and returns the guest name that the client
    /// saved under tourAccount.
    /// </summary>
    static string QuickRegister()
    {
        Game.Click("loginway/loginway1");
        Game.Tip("login122");
        return PlayerPrefs.GetString("tourAccount");
    }

    /// <summary>
    /// Lowercase hex MD5 of the ASCII bytes, the same form the server's Md5Hex produces, so results
    /// compare directly with the password field and the saved password.
    /// </summary>
    static string Md5(string s)
    {
        return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.ASCII.GetBytes(s)));
    }

    /// <summary>
    /// Runs frames until a LOGIN_SUCCEED notification is recorded and no login screen is left.
    /// </summary>
    static void LoggedIn()
    {
        Game.RunUntil(() => Game.Notes.Last("LOGIN_SUCCEED") != null && Game.Screen == null);
    }

    [Fact]
    public void RegisterNamedAccount()
    {
        Game.Reopen();
        Game.Click("loginway/loginway2");
        Game.Click("login/quickBtn");
        Assert.True(Game.Active("register"));
        // An empty form must give tip login119, and a form with only the password typed must give
        // login120, before any account is created.
        Game.Click("register/overBtn");
        Game.Tip("login119");
        Game.Type("register/password", "pw1");
        Game.Click("register/overBtn");
        Game.Tip("login120");

        string name = Game.Register();
        Assert.True(Game.Active("login"));
        Assert.Equal(name, Game.Get<InputField>("login/account").text);
        // only the password's MD5 is kept and filled in
        Assert.Equal(Md5("pw1"), Game.Get<InputField>("login/password").text);

        Game.Click("login/quickBtn");
        Game.Click("register/overBtn");
        Game.Tip("login123");
    }

    [Fact]
    public void QuickRegisterShowsTheGuest()
    {
        Game.Reopen();
        string guest = QuickRegister();
        Assert.StartsWith("guest", guest);
        Assert.True(Game.Active("quicklogin"));
        // The dropdown's first option is the login135 format string filled in with the guest name.
        Assert.Equal(string.Format(Login.langstr("login135"), guest), Game.Get<Dropdown>("quicklogin/Dropdown").options[0].text);
    }

    [Fact]
    public void AccountLogin()
    {
        Game.Reopen();
        string name = Game.Register("pw1");
        // A wrong password must give tip login130 and leave the login panel open.
        Game.Type("login/password", "wrong");
        Game.Click("login/startBtn");
        Game.Tip("login130");
        Assert.True(Game.Active("login"));

        Game.Type("login/password", "pw1");
        Game.Click("login/startBtn");
        LoggedIn();
        // The body is four comma-separated fields; the first is 32 characters long, matching the
        // server's token from GetHexString(32), and the last is the device identifier.
        string[] body = ((string)Game.Notes.Last("LOGIN_SUCCEED").Body).Split(',');
        Assert.Equal(4, body.Length);
        Assert.Equal(32, body[0].Length);
        Assert.Equal(SystemInfo.deviceUniqueIdentifier, body[3]);
        Assert.Equal("CLOUD", PlayerPrefs.GetString("loginType"));

        // with no account or password given, the kept ones log in and stay kept
        LoginCallBackInfo again = null;
        // Calling Login directly with no account or password must reuse the saved account and
        // still answer errno 200.
        BaseLogin.GetInstance().Login((info, hand) => again = info, hand => { });
        Game.RunUntil(() => again != null);
        Assert.Equal(200, again.errno);
        Assert.Equal(name, again.username);
        Assert.Equal(name, PlayerPrefs.GetString("playerAccount"));
        Assert.Equal(Md5("pw1"), PlayerPrefs.GetString("playerPassWord"));
    }

    [Fact]
    public void GuestLogin()
    {
        Game.Reopen();
        QuickRegister();
        Game.Click("quicklogin/startBtn");
        LoggedIn();
        Assert.Equal("QUICK", PlayerPrefs.GetString("loginType"));
    }

    [Fact]
    public void ChangePassword()
    {
        Game.Reopen();
        string name = Game.Register("old1");
        Game.Click("login/onekeyPassword");
        Assert.True(Game.Active("changepassword"));
        Assert.Equal(name, Game.Get<InputField>("changepassword/account").text);
        Game.Type("changepassword/password", "bad");
        Game.Type("changepassword/password1", "new1");
        Game.Type("changepassword/password2", "new2");
        // New passwords that differ must give login126; once they match, the wrong old password
        // "bad" must give login130.
        Game.Click("changepassword/sureBtn");
        Game.Tip("login126");
        Game.Type("changepassword/password2", "new1");
        Game.Click("changepassword/sureBtn");
        Game.Tip("login130");

        Game.Type("changepassword/password", "old1");
        Game.Click("changepassword/sureBtn");
        Game.Tip("login138");
        Assert.True(Game.Active("login"));
        // After the change, the login panel holds the MD5 of the new password, not the plain text.
        Assert.Equal(Md5("new1"), Game.Get<InputField>("login/password").text);
        Game.Click("login/startBtn");
        LoggedIn();
    }

    [Fact]
    public void BindGuestToNamedAccount()
    {
        Game.Reopen();
        QuickRegister();
        Game.Click("quicklogin/quickBtn");
        Assert.True(Game.Active("assignAccount"));
        // A random eight-character suffix keeps the name free, since Assign answers 409 when the
        // name is already taken.
        string name = "bound" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Game.Type("assignAccount/account", name);
        Game.Type("assignAccount/password1", "pw2");
        Game.Type("assignAccount/password2", "pw2");
        Game.Click("assignAccount/sureBtn");
        Game.Tip("login139");

        Assert.True(Game.Active("login"));
        Assert.Equal(name, Game.Get<InputField>("login/account").text);
        // Binding the guest clears the saved guest name.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("tourAccount"));
        Game.Click("login/startBtn");
        LoggedIn();
    }

    [Fact]
    public void FacebookLogin()
    {
        Game.Reopen();
        Game.Click("loginway/loginway3");
        // With FBClient.answer as it stands, the first click must show a tip starting with
        // login133 and stay on the login-way panel.
        Game.RunUntil(() => TipText.StartsWith(Login.langstr("login133")));
        Assert.True(Game.Active("loginway"));

        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is captured because Debug.Log writes to Console.Out, and the Adjust event
        // for a Facebook login must appear in it.
        Console.SetOut(log);
        FBClient.answer = "0|fbtoken";
        try
        {
            Game.Click("loginway/loginway3");
            Game.RunUntil(() => Game.Screen == null);
        }
        finally
        {
            // Restores the refusing answer so later tests see a failing Facebook login again.
            FBClient.answer = "1|refused";
            Console.SetOut(console);
        }
        Assert.Equal("fbtoken", Game.Notes.Last("FACEBOOK_LOGIN").Body);
        Assert.Equal("FACEBOOK", PlayerPrefs.GetString("loginType"));
        Assert.Contains(SDKConst.ADJUST_FBLOGIN, log.ToString());
    }

    [Fact]
    public void SdkStatesOpenTheirPanelsAndSavedLoginLogsIn()
    {
        Game.Reopen();
        BaseLogin sdk = BaseLogin.GetInstance();
        // Each SDK state call followed by InitSDK must open its own panel: assignAccount, then
        // login, then loginway.
        sdk.AssignAccount();
        sdk.InitSDK(AppConst.AppChannel);
        Assert.True(Game.Active("assignAccount"));
        sdk.AccountChange();
        sdk.InitSDK(AppConst.AppChannel);
        Assert.True(Game.Active("login") && !Game.Active("assignAccount"));
        sdk.Logout();
        sdk.InitSDK(AppConst.AppChannel);
        Assert.True(Game.Active("loginway"));

        // the buttons still work after the screen is turned off and on again
        Game.Screen.gameObject.SetActive(false);
        Game.Screen.gameObject.SetActive(true);
        Game.Register();
        // Reopen(true) is expected to log straight in with the account just registered.
        Game.Reopen(true);
        LoggedIn();
    }

    [Fact]
    public void UnreachableServerGivesNetworkErrorTip()
    {
        Game.Reopen();
        // Port 0 makes the OS pick a free port; stopping the listener leaves that port closed, so
        // the SDK request fails to connect.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = GameConfig.Get("URL_SDK_LOGIN");
        GameConfig.Add("URL_SDK_LOGIN", "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/sdk/");
        probe.Stop();
        try
        {
            Game.Click("loginway/loginway1");
            Game.RunUntil(() => TipText == "Network error, Please try again.");
        }
        finally
        {
            // Puts back the real login URL so later tests reach the game server.
            GameConfig.Add("URL_SDK_LOGIN", url);
        }
    }

    [Fact]
    public void SdkMessagesBecomeNotifications()
    {
        Game.Start();
        // Only the first '|' splits the message: "TEST" becomes the notification name, and
        // everything after it, including the later '|', becomes the body.
        SDKClient.GetInstance().OnMessage("TEST|a,b|c");
        Assert.Equal("a,b|c", Game.Notes.Last("TEST").Body);
    }

    [Fact]
    public void TeaMatchesThePublishedVector()
    {
        var tea = new Tea();
        tea.Key = new byte[16];
        byte[] code = tea.Encode(new byte[10], 1, 8);
        Assert.Equal("41ea3a0a94baa940", Convert.ToHexString(code, 0, 8).ToLower());
        // Encoding 8 bytes taken from offset 1 must yield 16 bytes.
        Assert.Equal(16, code.Length);
    }

    [Fact]
    public void IsMobilePhone()
    {
        // Digits only: 7 and 11 digits are accepted, 6 and 12 are rejected, and a letter makes the
        // number invalid.
        Assert.True(Login.IsMobilePhone("13800138000"));
        Assert.True(Login.IsMobilePhone("1234567"));
        Assert.False(Login.IsMobilePhone("123456"));
        Assert.False(Login.IsMobilePhone("123456789012"));
        Assert.False(Login.IsMobilePhone("1380013800a"));
    }
}
