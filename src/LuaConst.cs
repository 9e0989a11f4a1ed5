using UnityEngine;

/// <summary>
/// Static initializers run in textual order, so osDir must come before luaResDir, and luaResDir
/// before zbsDir.
/// </summary>
public static class LuaConst {
    /// <summary>
    /// lua逻辑代码目录
    /// </summary>
    public static string luaDir = Application.dataPath + "/Pokemon/Lua";
    /// <summary>
    /// tolua lua目录
    /// </summary>
    public static string toluaDir = Application.dataPath + "/Pokemon/ToLua/Lua";
    /// <summary>
    /// 平台目录
    /// </summary>
    public static string osDir = "Android";
    /// <summary>
    /// 手机运行时lua文件下载目录
    /// </summary>
    public static string luaResDir = string.Format("{0}/{1}/Lua", Application.persistentDataPath, osDir);

    /// <summary>
    /// mobdebug目录
    /// </summary>
    public static string zbsDir = luaResDir + "/mobdebug/";
    /// <summary>
    /// 本地Socket
    /// </summary>
    public static bool openLuaSocket = true;
    /// <summary>
    /// LuaDebugger建立Socket
    /// </summary>
    public static bool openLuaDebugger = false;
}
