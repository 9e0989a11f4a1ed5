using LuaInterface;
using System.IO;
using UnityEngine;

/// <summary>
/// Owns the Lua state: loads the Lua bundles into LuaLoader, registers the facade wrap and
/// requires langmanager.
/// </summary>
public class LuaManager : Manager
{
    public LuaState lua;
    private LuaLoader loader;

    public override void Initialize()
    {
        loader = new LuaLoader();
        lua = new LuaState();
        LoadLuaBundles();
        lua.Start();
        PureMVC_Patterns_FacadeWrap.Register(lua);
        lua.Require("langmanager");
    }

    /// <summary>
    /// Adds every folder in StreamingAssets named LuaLoader.mode or LuaLoader.mode + "_name"
    /// (lua64, lua64_ui) as a search bundle.
    /// </summary>
    private void LoadLuaBundles()
    {
        string root = Application.streamingAssetsPath;
        if (!Directory.Exists(root)) return;

        foreach (string path in Directory.GetDirectories(root))
        {
            string name = Path.GetFileName(path).ToLower();
            if (name != LuaLoader.mode && !name.StartsWith(LuaLoader.mode + "_")) continue;

            AssetBundle bundle = AssetBundle.LoadFromFile(path);
            if (bundle != null) loader.AddSearchBundle(name, bundle);
        }
    }

    void OnDestroy()
    {
        if (lua != null)
        {
            lua.Dispose();
            lua = null;
        }
    }
}
