// Stand-in for the ToLua library (LuaInterface), handed on to KeraLua (Lua 5.4): the Lua state,
// class registration, Require and Invoke. Errors are logged with Debug.LogError.
using System;
using System.Collections.Generic;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        // Lua helpers kept in the registry. wrap(f) raises the error a C# function returns as
        // (marker, message); class(name, base) makes the nested global class table with its getter
        // and setter tables; find(name) looks up a dotted global name.
        const string Helpers = @"
local marker, ids = {}, setmetatable({}, { __mode = 'k' })
local function check(first, ...)
  if first == marker then error((...), 2) end
  return first, ...
end
local function wrap(f)
  return function(...) return check(f(...)) end
end
local function class(name, base)
  local t = _G
  for part in string.gmatch(name, '[^%.]+') do
    local n = rawget(t, part)
    if n == nil then n = {}; rawset(t, part, n) end
    t = n
  end
  local get, set = {}, {}
  rawset(t, '__index', t)
  setmetatable(t, {
    __index = function(_, k)
      local g = get[k]
      if g then return g() end
      if base then return base[k] end
    end,
    __newindex = function(c, k, v)
      local s = set[k]
      if s then s(v)
      elseif get[k] then error(k .. ' is read-only', 2)
      else rawset(c, k, v) end
    end })
  return t, get, set
end
local function find(name)
  local f = _G
  for part in string.gmatch(name, '[^%.]+') do
    if f == nil then return nil end
    f = f[part]
  end
  return f
end
return marker, ids, wrap, class, find";

        Lua lua;
        // Delegates handed to native code, kept from the GC.
        readonly List<LuaFunction> functions = new List<LuaFunction>();
        // Stack index of the class table between BeginClass and EndClass.
        int classIdx;

        public LuaState()
        {
            ToLua.Reset();
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            lua.LoadString(Helpers, "tolua");
            Call(0, 5);
            lua.SetField((int)LuaRegistry.Index, "tolua_find");
            lua.SetField((int)LuaRegistry.Index, "tolua_class");
            lua.SetField((int)LuaRegistry.Index, "tolua_wrap");
            lua.SetField((int)LuaRegistry.Index, LuaDLL.Ids);
            lua.SetField((int)LuaRegistry.Index, LuaDLL.Marker);
        }

        // The state is ready after the constructor; kept for ToLua's order of calls.
        public void Start()
        {
        }

        public void Require(string name)
        {
            byte[] bytes = LuaFileUtils.Instance.ReadFile(name);
            if (bytes == null)
            {
                UnityEngine.Debug.LogError("lua file not found: " + name);
                return;
            }
            if (lua.LoadBuffer(bytes, "@" + name) != LuaStatus.OK) LogError();
            else Call(0, 0);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            string full = (string.IsNullOrEmpty(t.Namespace) ? "" : t.Namespace + ".") + (name ?? t.Name);
            lua.GetField(LuaRegistry.Index, "tolua_class");
            lua.PushString(full);
            int baseRef;
            if (baseType != null && ToLua.metas.TryGetValue(baseType, out baseRef)) lua.RawGetInteger(LuaRegistry.Index, baseRef);
            else lua.PushNil();
            Call(2, 3);
            classIdx = lua.GetTop() - 2;
            lua.PushCopy(classIdx);
            ToLua.metas[t] = lua.Ref(LuaRegistry.Index);
        }

        public void RegFunction(string name, LuaCSFunction f)
        {
            SetWrapped(classIdx, name, f);
        }

        // Static vars: the getter is called with no arguments, the setter with the new value.
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) SetWrapped(classIdx + 1, name, get);
            if (set != null) SetWrapped(classIdx + 2, name, set);
        }

        public void EndClass()
        {
            lua.SetTop(classIdx - 1);
        }

        // Calls the global function funcName (dotted) with arg; default(R) on a miss or an error.
        public R Invoke<T1, R>(string funcName, T1 arg, bool beLogMiss)
        {
            int top = lua.GetTop();
            R result = default(R);
            lua.GetField(LuaRegistry.Index, "tolua_find");
            lua.PushString(funcName);
            if (Call(1, 1))
            {
                if (lua.IsNil(-1))
                {
                    if (beLogMiss) UnityEngine.Debug.LogError("Lua function " + funcName + " not exists");
                }
                else
                {
                    ToLua.PushVar(lua.Handle, arg);
                    if (Call(1, 1)) result = ChangeType<R>(ToLua.ToVarObject(lua.Handle, -1));
                }
            }
            lua.SetTop(top);
            return result;
        }

        public void Dispose()
        {
            if (lua == null) return;
            lua.Dispose();
            lua = null;
            functions.Clear();
            ToLua.Reset();
        }

        static R ChangeType<R>(object v)
        {
            if (v is R) return (R)v;
            try { return (R)Convert.ChangeType(v, typeof(R)); }
            catch (Exception) { return default(R); }
        }

        // Sets table[name] = wrap(f) for the table at stack index table.
        void SetWrapped(int table, string name, LuaCSFunction f)
        {
            LuaFunction fn = new LuaFunction(f);
            functions.Add(fn);
            lua.PushString(name);
            lua.GetField(LuaRegistry.Index, "tolua_wrap");
            lua.PushCFunction(fn);
            Call(1, 1);
            lua.RawSet(table);
        }

        // Protected call; on an error logs it and leaves nresults nils.
        bool Call(int nargs, int nresults)
        {
            if (lua.PCall(nargs, nresults, 0) == LuaStatus.OK) return true;
            LogError();
            for (int i = 0; i < nresults; i++) lua.PushNil();
            return false;
        }

        void LogError()
        {
            UnityEngine.Debug.LogError(lua.ToString(-1, false));
            lua.Pop(1);
        }
    }
}
