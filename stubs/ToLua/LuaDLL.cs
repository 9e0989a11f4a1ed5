// Stand-in for the ToLua library (LuaInterface), handed on to KeraLua: the few raw calls the
// wraps make.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        // Registry keys of the values the bridge's Lua helpers keep (see LuaState).
        internal const string Marker = "tolua_marker";
        internal const string Ids = "tolua_ids";

        public static int lua_gettop(IntPtr L)
        {
            return Lua.FromIntPtr(L).GetTop();
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Lua.FromIntPtr(L).PushBoolean(value);
        }

        // Raising a Lua error from C# aborts the process under KeraLua, so this only returns the
        // error marker and the message; the Lua wrapper of the function raises them.
        public static int luaL_throw(IntPtr L, string msg)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.GetField(LuaRegistry.Index, Marker);
            lua.PushString(msg);
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e, object o)
        {
            return luaL_throw(L, e.Message);
        }
    }
}
