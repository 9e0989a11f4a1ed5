/*
 * Covers startup and the small static services: Game.Start reading the setting, fetching the
 * config and opening the login screen; the facade's per-type manager registry; GameConfig parsing
 * and typed getters; the paths AppConst derives from its fields; and EventLib's handler list.
 * Tests that change shared static fields restore them so later tests see the defaults.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartupTests
{
    /// <summary>
    /// Empty subclass so the registry gets a type nothing else registers.
    /// </summary>
    class TestManager : Manager
    {
    }

    [Fact]
    public void StartReadsSettingFetchesConfigAndOpensLogin()
    {
        Game.Start();
        Assert.Equal("1.0.0", AppConst.AppVersion);
        Assert.Equal("1001", AppConst.AppID);
        Assert.Equal("official", AppConst.AppChannel);
        Assert.StartsWith(AppConst.ConfigURI, GameConfig.Get("URL_SDK_LOGIN"));
        Assert.EndsWith("/sdk/", GameConfig.Get("URL_SDK_LOGIN"));
        Assert.NotNull(AppFacade.Instance.GetManager<LayerManager>());
        Assert.NotNull(AppFacade.Instance.GetManager<LuaManager>().lua);
        Assert.NotNull(Game.Screen.GetComponent<Login>());
    }

    [Fact]
    public void ManagersAreKeptByTypeUntilRemoved()
    {
        Game.Start();
        TestManager first = AppFacade.Instance.AddManager<TestManager>();
        // Adding an already registered type returns the existing instance instead of a second one.
        Assert.Same(first, AppFacade.Instance.AddManager<TestManager>());
        Assert.Same(first, AppFacade.Instance.GetManager<TestManager>());
        // Managers live as components on the facade's MainObject.
        Assert.Same(AppFacade.Instance.MainObject, first.gameObject);

        AppFacade.Instance.RemoveManager<TestManager>();
        Assert.Null(AppFacade.Instance.GetManager<TestManager>());
        // The frame lets the removed component be destroyed; the engine's == then treats it as
        // null.
        Engine.Frame(0.02f);
        Assert.True(first == null);
    }

    [Fact]
    public void ConfigParsesLinesAndReadsTypes()
    {
        // The asserts below show the parsing rules: spaces are dropped ("1 2" gives "12"), both
        // \r\n and \n end a line, only the text between the first and any next '=' is kept ("x=y"
        // gives "x"), and a line without '=' gives an empty value.
        GameConfig.Set("cfg_a = 1 2\r\ncfg_b=x=y\ncfg_none\ncfg_f=2.5\ncfg_no=No\ncfg_zero=0\n");
        Assert.Equal("12", GameConfig.Get("cfg_a"));
        Assert.Equal(12, GameConfig.GetInt("cfg_a"));
        Assert.Equal("x", GameConfig.Get("cfg_b"));
        Assert.Equal(string.Empty, GameConfig.Get("cfg_none"));
        // A non-numeric value reads as 0.
        Assert.Equal(0, GameConfig.GetInt("cfg_b"));
        Assert.Equal(2.5f, GameConfig.GetFloat("cfg_f"));
        Assert.False(GameConfig.GetBool("cfg_no"));
        Assert.False(GameConfig.GetBool("cfg_missing"));
        // GetBool is false for "No" and for a missing key but true for "0", so it is not numeric
        // truth.
        Assert.True(GameConfig.GetBool("cfg_zero"));

        // cfg_f is still read further down, so Set merges keys rather than replacing the table.
        GameConfig.Set("cfg_a=3");
        GameConfig.Add("cfg_d", 1.5);
        GameConfig.Add("cfg_t", false);
        Assert.Equal(3, GameConfig.GetInt("cfg_a"));
        Assert.Equal(1.5f, GameConfig.GetFloat("cfg_d"));
        Assert.False(GameConfig.GetBool("cfg_t"));

        // under a culture with a decimal comma, values keep their dot
        var culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma; both reading the stored "2.5" and storing 0.25
        // through Add must still use a dot.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameConfig.Add("cfg_d", 0.25);
            Assert.Equal(2.5f, GameConfig.GetFloat("cfg_f"));
            Assert.Equal(0.25f, GameConfig.GetFloat("cfg_d"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void PathsFollowTheRuntimeFields()
    {
        Game.Start();
        string uri = AppConst.ConfigURI, version = AppConst.AppVersion;
        AppConst.ConfigURI = "http://cfg/";
        AppConst.AppVersion = "2.0";
        AppConst.AssetURI = "http://res/";
        Assert.Equal("http://cfg/2.0/config.txt", AppConst.ConfigPath);
        Assert.Equal("http://res/android/", AppConst.AssetPath);
        Assert.Equal(Application.persistentDataPath + "/cache/2.0/", AppConst.CachePath);
        Assert.Equal(Application.streamingAssetsPath + "/Setting.xml", AppConst.SettingPath);
        // Follows the process pointer size.
        Assert.Equal(IntPtr.Size == 4, AppConst.Is32Bit);
        AppConst.ConfigURI = uri;
        AppConst.AppVersion = version;
    }

    [Fact]
    public void EventsFireConnectedHandlers()
    {
        var ev = new EventLib("test");
        var got = new List<object>();
        EventLib.EventHandler handler = data => got.Add(data);
        // Firing with no handlers does nothing; connecting the same handler twice delivers 1
        // twice, Disconnect removes one copy so 2 arrives once, and DisconnectAll removes the rest
        // so 3 never arrives.
        ev.Fire(0);
        ev.Connect(handler);
        ev.Connect(handler);
        ev.Fire(1);
        ev.Disconnect(handler);
        ev.Fire(2);
        ev.DisconnectAll();
        ev.Fire(3);
        Assert.Equal(new object[] { 1, 1, 2 }, got);
    }
}
