/*
 * Checks the Lua side of the game: how the loader maps module names to bundle or disk files, that
 * a Lua chunk can drive the PureMVC facade, and that the login language table has text for every
 * key. Each test calls Game.Start first so the facade, LuaManager and loader exist. RunLua writes
 * a chunk into a temporary bundle, requires it and invokes it, returning its string result.
 */
using System.Text.RegularExpressions;
using LuaInterface;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Xunit;

public class LuaTests
{
    public class HeardCommand : SimpleCommand
    {
        /// <summary>
        /// Static so the test can read the last handled body without holding the command instance.
        /// </summary>
        public static object body;

        public override void Execute(INotification notification)
        {
            body = notification.Body;
        }
    }

    static string RunLua(string chunk)
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        // The chunk becomes the body of a global function, so requiring the module only defines
        // lua_test and the Invoke below runs it.
        File.WriteAllText(Path.Combine(dir, "run.lua.bytes"), "function lua_test() " + chunk + " end");
        ((LuaLoader)LuaFileUtils.Instance).AddSearchBundle(LuaLoader.mode + "_test", UnityEngine.AssetBundle.LoadFromFile(dir));
        LuaState lua = AppFacade.Instance.GetManager<LuaManager>().lua;
        lua.Require("test/run");
        return lua.Invoke<string, string>("lua_test", null, true);
    }

    [Fact]
    public void LoaderReadsFromBundlesAndFromDisk()
    {
        Game.Start();
        var loader = (LuaLoader)LuaFileUtils.Instance;
        Assert.Contains("get_one", System.Text.Encoding.UTF8.GetString(loader.ReadFile("langmanager")));
        // A missing module yields null rather than an exception.
        Assert.Null(loader.ReadFile("missing"));
        // A name under a folder is looked up only in that folder's bundle, so the default bundle's
        // langmanager is not found here.
        Assert.Null(loader.ReadFile("ui/langmanager"));

        string dir = Directory.CreateTempSubdirectory().FullName, luaDir = LuaConst.luaDir;
        File.WriteAllText(Path.Combine(dir, "panel.lua.bytes"), "return 2");
        loader.AddSearchBundle(LuaLoader.mode + "_ui", UnityEngine.AssetBundle.LoadFromFile(dir));
        Assert.Equal("return 2", System.Text.Encoding.UTF8.GetString(loader.ReadFile("ui/view/panel")));
        // The same file is not reachable without its folder prefix.
        Assert.Null(loader.ReadFile("panel"));
        File.WriteAllText(Path.Combine(dir, "disk.lua"), "return 1");
        LuaConst.luaDir = dir;
        // With beZip off, the loader reads plain .lua files under luaDir and no longer sees
        // bundled modules; both statics are shared, so finally restores them.
        loader.beZip = false;
        try
        {
            Assert.Equal("return 1", System.Text.Encoding.UTF8.GetString(loader.ReadFile("disk")));
            Assert.Null(loader.ReadFile("langmanager"));
        }
        finally
        {
            loader.beZip = true;
            LuaConst.luaDir = luaDir;
        }
    }

    [Fact]
    public void ScriptDrivesTheFacade()
    {
        Game.Start();
        AppFacade.Instance.RegisterCommand("LuaHeard", typeof(HeardCommand));
        // The argument-less calls run inside pcall, so the binding's error comes back as text and
        // the chunk still returns, giving "true,false,false,<error>,false".
        string result = RunLua(@"
            local f = PureMVC.Patterns.Facade.Instance
            f:SendNotification('LuaHeard', 'from lua')
            local ok, err = pcall(function() f:SendNotification() end)
            local ok2, err2 = pcall(function() f:HasCommand() end)
            return tostring(f:HasCommand('LuaHeard')) .. ',' .. tostring(f:HasCommand('none')) .. ',' .. tostring(ok) .. ',' .. err .. ',' .. tostring(ok2)");
        Assert.Equal("from lua", HeardCommand.body);
        Assert.StartsWith("true,false,false,", result);
        Assert.Contains("invalid arguments to method: PureMVC.Patterns.Facade.SendNotification", result);
        Assert.EndsWith(",false", result);
    }

    [Fact]
    public void LangstrGivesTheTextOfEveryLoginKey()
    {
        Game.Start();
        string login = File.ReadAllText(Path.Combine(Game.Root, "src/Login.cs"));
        // Collects every literal login key used in src/Login.cs and names the failing key in the
        // message.
        foreach (Match m in Regex.Matches(login, "langstr\\(\"(login\\d+)\"\\)"))
        {
            Assert.False(string.IsNullOrEmpty(Login.langstr(m.Groups[1].Value)), m.Groups[1].Value);
        }
        Assert.Contains("{0}", Login.langstr("login135"));
        // An unknown key gives null, not the key itself.
        Assert.Null(Login.langstr("login999"));
    }
}
