using System.Net;
using System.Net.Sockets;
using PureMVC.Interfaces;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program once, as the host does, against the game server stand-in on a free port,
/// and works its login screen.
/// </summary>
static class Game
{
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    public static readonly Notes Notes = new Notes();
    static GameServer server;

    static string FindRoot(string dir)
    {
        // Walks up from the test binaries; at the filesystem root GetDirectoryName gives null and
        // Path.Combine throws.
        return Directory.Exists(Path.Combine(dir, "Assets")) ? dir : FindRoot(Path.GetDirectoryName(dir));
    }

    public static void Start()
    {
        if (server != null) return;
        // Port 0 makes the OS pick a free port, which is read back and released so the server can
        // bind it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = GameServer.Start(port);

        string streaming = Directory.CreateTempSubdirectory().FullName;
        foreach (string file in Directory.GetFiles(Path.Combine(Root, "Assets/StreamingAssets"), "*", SearchOption.AllDirectories))
        {
            string copy = streaming + file.Substring(Path.Combine(Root, "Assets/StreamingAssets").Length);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllText(copy, File.ReadAllText(file).Replace(":8642/", ":" + port + "/"));
        }
        Application.dataPath = Path.Combine(Root, "Assets");
        Application.streamingAssetsPath = streaming;
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        new GameObject("Main").AddComponent<Main>();
        // The wait is needed because Main builds its UI over later frames, not in AddComponent.
        RunUntil(() => Screen != null);
        AppFacade.Instance.RegisterMediator(Notes);
    }

    /// <summary>A fresh login screen with empty PlayerPrefs (unless kept).</summary>
    public static void Reopen(bool keepPrefs = false)
    {
        Start();
        // A new empty folder makes the PlayerPrefs stub load an empty store, since it reloads when
        // the path changes.
        if (!keepPrefs) Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Notes.Heard.Clear();
        BaseLogin.GetInstance().SDKState = SDK_STATE.SDK_INIT;
        BaseLogin.GetInstance().DestorySDK();
        BaseLogin.GetInstance().InitSDK(AppConst.AppChannel);
        Engine.Frame(0.02f);
    }

    public static void RunUntil(Func<bool> done)
    {
        // At most 2000 frames of 0.02 s (40 s of game time), with 5 ms sleeps so the server thread
        // can answer; the final assert fails the test on timeout.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Engine.Frame(0.02f);
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    public static Transform Screen
    {
        get
        {
            Transform root = AppFacade.Instance.GetManager<LayerManager>()?.UIRoot;
            // The newest child of the UI root counts as the current screen; null before
            // LayerManager has a root or any child.
            return root != null && root.childCount > 0 ? root.GetChild(root.childCount - 1) : null;
        }
    }

    public static T Get<T>(string path)
    {
        return Screen.Find(path).GetComponent<T>();
    }

    public static bool Active(string path)
    {
        return Screen.Find(path).gameObject.activeInHierarchy;
    }

    public static void Click(string path)
    {
        Get<Button>(path).onClick.Invoke();
    }

    public static void Type(string path, string text)
    {
        Get<InputField>(path).text = text;
    }

    /// <summary>Waits until the tip shows the text of the key.</summary>
    public static void Tip(string key)
    {
        // Checking both visibility and the localized text means a tip still showing an earlier
        // message does not end the wait.
        RunUntil(() => Active("sdkInfoTips/stateText ") && Get<Text>("sdkInfoTips/stateText ").text == Login.langstr(key));
    }

    /// <summary>Registers a new named account through the register panel; leaves the login panel open.</summary>
    public static string Register(string password = "pw1")
    {
        // Eight hex digits of a new GUID give each call a fresh account, since the server keeps
        // accounts across tests.
        string name = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Click("loginway/loginway2");
        Click("login/quickBtn");
        Type("register/account", name);
        Type("register/password", password);
        Click("register/overBtn");
        Tip("login122");
        return name;
    }
}

/// <summary>Records the notifications the game hears.</summary>
class Notes : IMediator
{
    public readonly List<INotification> Heard = new List<INotification>();
    public string MediatorName { get { return "Notes"; } }
    public IList<string> ListNotificationInterests() { return new[] { "LOGIN_SUCCEED", "FACEBOOK_LOGIN", "TEST" }; }
    public void HandleNotification(INotification notification) { Heard.Add(notification); }
    public void OnRegister() { }
    public void OnRemove() { }

    /// <summary>
    /// The most recent notification with that name, or null if none was heard since the last
    /// Reopen.
    /// </summary>
    public INotification Last(string name)
    {
        return Heard.LastOrDefault(n => n.Name == name);
    }
}
