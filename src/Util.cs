using UnityEngine;

public static class Util
{
    public static void Log(string str)
    {
        Debug.Log(str);
    }

    /// <summary>
    /// Calls the named Lua function (dotted, e.g. "langmanager.get_one") in the running
    /// LuaManager's state; default(R) when there is none.
    /// </summary>
    public static R InvokeLuaFunction<T1, R>(string funcName, T1 arg)
    {
        LuaManager mgr = AppFacade.Instance.GetManager<LuaManager>();
        if (mgr == null || mgr.lua == null) return default(R);
        return mgr.lua.Invoke<T1, R>(funcName, arg, true);
    }
}
