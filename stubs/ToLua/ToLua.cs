// Stand-in for the ToLua library (LuaInterface), handed on to KeraLua: argument checks and the
// C# objects seen from Lua. A pushed object is a userdata whose id (in the registry table
// "tolua_ids") indexes the bridge's object list; one LuaState runs at a time.
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        // Registry refs of the class tables, by registered type.
        internal static readonly Dictionary<Type, int> metas = new Dictionary<Type, int>();
        static readonly List<object> objects = new List<object>();
        static readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        internal static void Reset()
        {
            metas.Clear();
            objects.Clear();
            ids.Clear();
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("wrong number of arguments: expected {0}, got {1}", count, n));
        }

        public static object CheckObject<T>(IntPtr L, int idx)
        {
            Lua lua = Lua.FromIntPtr(L);
            object o = ToObject(lua, idx);
            if (o is T) return o;
            string got = o != null ? o.GetType().FullName : lua.TypeName(lua.Type(idx));
            throw new LuaException(string.Format("expected {0} at argument {1}, got {2}", typeof(T).FullName, idx, got));
        }

        public static string CheckString(IntPtr L, int idx)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaType type = lua.Type(idx);
            if (type == LuaType.Nil) return null;
            if (type == LuaType.String) return lua.ToString(idx, false);
            throw new LuaException(string.Format("expected string at argument {0}, got {1}", idx, lua.TypeName(type)));
        }

        public static Type CheckMonoType(IntPtr L, int idx)
        {
            return (Type)CheckObject<Type>(L, idx);
        }

        public static void PushObject(IntPtr L, object o)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (o == null)
            {
                lua.PushNil();
                return;
            }
            int id;
            if (!ids.TryGetValue(o, out id))
            {
                id = objects.Count;
                objects.Add(o);
                ids[o] = id;
            }
            lua.NewUserData(0);
            lua.GetField(LuaRegistry.Index, LuaDLL.Ids);
            lua.PushCopy(-2);
            lua.PushInteger(id);
            lua.RawSet(-3);
            lua.Pop(1);
            // The nearest registered type up the base chain gives the metatable.
            Type t = o.GetType();
            while (t != null && !metas.ContainsKey(t)) t = t.BaseType;
            if (t != null) lua.RawGetInteger(LuaRegistry.Index, metas[t]);
            else lua.NewMetaTable("tolua_object");
            lua.SetMetaTable(-2);
        }

        public static object ToVarObject(IntPtr L, int idx)
        {
            Lua lua = Lua.FromIntPtr(L);
            switch (lua.Type(idx))
            {
                case LuaType.Boolean: return lua.ToBoolean(idx);
                case LuaType.Number: return lua.ToNumber(idx);
                case LuaType.String: return lua.ToString(idx, false);
                case LuaType.UserData: return ToObject(lua, idx);
                default: return null;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            try
            {
                object o = ToObject(Lua.FromIntPtr(L), 1);
                Lua.FromIntPtr(L).PushString(o != null ? o.ToString() : "nil");
                return 1;
            }
            catch (Exception e)
            {
                return LuaDLL.toluaL_exception(L, e, null);
            }
        }

        // The C# object of a userdata pushed by PushObject, else null.
        static object ToObject(Lua lua, int idx)
        {
            if (lua.Type(idx) != LuaType.UserData) return null;
            idx = lua.AbsIndex(idx);
            lua.GetField(LuaRegistry.Index, LuaDLL.Ids);
            lua.PushCopy(idx);
            lua.RawGet(-2);
            object o = lua.IsInteger(-1) ? objects[(int)lua.ToInteger(-1)] : null;
            lua.Pop(2);
            return o;
        }

        // Pushes a C# value for Lua: a string as a string, else as PushObject does.
        internal static void PushVar(IntPtr L, object o)
        {
            if (o is string) Lua.FromIntPtr(L).PushString((string)o);
            else PushObject(L, o);
        }
    }
}
