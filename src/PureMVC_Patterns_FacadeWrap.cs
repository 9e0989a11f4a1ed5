/// <summary>
/// Exposes the PureMVC Facade to Lua through tolua. Register opens a class table for Facade, binds
/// each Lua-visible name to a static callback in this class, adds a read-only Instance property,
/// and then closes the table. Each callback reads its arguments from the Lua stack, where index 1
/// is the Facade itself, so Lua code uses method syntax such as facade:HasProxy(name). It forwards
/// the call to the Facade, pushes any result, and returns how many values it pushed. Any C#
/// exception is caught and handed to toluaL_exception, whose return value becomes the callback's
/// result.
/// </summary>
public class PureMVC_Patterns_FacadeWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass has to come before every RegFunction and RegVar call, because those calls
		// attach to whichever class is currently open. Facade is registered with object as its
		// base type.
		L.BeginClass(typeof(PureMVC.Patterns.Facade), typeof(object), null);
		// Each name becomes a key in Facade's Lua class table. The Lua name matches the C# method
		// it forwards to.
		L.RegFunction("RegisterProxy", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RegisterProxy));
		L.RegFunction("RetrieveProxy", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RetrieveProxy));
		L.RegFunction("RemoveProxy", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RemoveProxy));
		L.RegFunction("HasProxy", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.HasProxy));
		L.RegFunction("RegisterCommand", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RegisterCommand));
		L.RegFunction("RemoveCommand", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RemoveCommand));
		L.RegFunction("HasCommand", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.HasCommand));
		L.RegFunction("RegisterMediator", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RegisterMediator));
		L.RegFunction("RetrieveMediator", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RetrieveMediator));
		L.RegFunction("RemoveMediator", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.RemoveMediator));
		L.RegFunction("HasMediator", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.HasMediator));
		L.RegFunction("NotifyObservers", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.NotifyObservers));
		L.RegFunction("SendNotification", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.SendNotification));
		// The __tostring metamethod goes to the shared ToLua.op_ToString, so tostring(facade) in
		// Lua is answered by it rather than by a callback in this class.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Only a getter is supplied and the setter slot is null, so Lua can read Instance but gets
		// no write callback for it.
		L.RegVar("Instance", new LuaInterface.LuaCSFunction(PureMVC_Patterns_FacadeWrap.get_Instance), null);
		// EndClass closes the table opened by BeginClass. Any registration placed after this line
		// would not attach to Facade.
		L.EndClass();
	}

	/// <summary>
	/// This attribute lets AOT-compiled runtimes hand the static method to native Lua as a
	/// LuaCSFunction callback. Every callback in this class carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RegisterProxy(System.IntPtr L)
	{
		try
		{
			// The expected count includes self, so 2 means the Facade plus one proxy. A call with
			// the wrong count fails here, before the Facade is touched.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Index 1 must hold a Facade. A plain Lua value or another type is rejected by
			// CheckObject and ends in the catch block.
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			PureMVC.Interfaces.IProxy arg0 = (PureMVC.Interfaces.IProxy)LuaInterface.ToLua.CheckObject<PureMVC.Interfaces.IProxy>(L, 2);
			obj.RegisterProxy(arg0);
			// Returning 0 tells Lua that nothing was pushed, so the call yields no values.
			return 0;
		}
		catch (System.Exception e)
		{
			// The exception is passed to toluaL_exception, and its return value becomes this
			// callback's result. The managed exception is therefore not left to propagate out of
			// the callback.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RetrieveProxy(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			PureMVC.Interfaces.IProxy o = obj.RetrieveProxy(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			// Returning 1 makes the pushed proxy the single result seen by Lua.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveProxy(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// The removed proxy is returned to Lua as well, so the caller can keep using it after
			// unregistering it.
			PureMVC.Interfaces.IProxy o = obj.RemoveProxy(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int HasProxy(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool o = obj.HasProxy(arg0);
			// The bool is pushed as a native Lua boolean rather than a wrapped object.
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RegisterCommand(System.IntPtr L)
	{
		try
		{
			// Three stack slots are expected: self, the notification name, and the command type.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// CheckMonoType wants a System.Type value from Lua, not an instance of the command.
			// The Facade receives the type itself.
			System.Type arg1 = LuaInterface.ToLua.CheckMonoType(L, 3);
			obj.RegisterCommand(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveCommand(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.RemoveCommand(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int HasCommand(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool o = obj.HasCommand(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RegisterMediator(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			PureMVC.Interfaces.IMediator arg0 = (PureMVC.Interfaces.IMediator)LuaInterface.ToLua.CheckObject<PureMVC.Interfaces.IMediator>(L, 2);
			obj.RegisterMediator(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RetrieveMediator(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			PureMVC.Interfaces.IMediator o = obj.RetrieveMediator(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int RemoveMediator(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			// As with RemoveProxy, the removed mediator is pushed back to Lua.
			PureMVC.Interfaces.IMediator o = obj.RemoveMediator(arg0);
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int HasMediator(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			bool o = obj.HasMediator(arg0);
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int NotifyObservers(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
			// The notification must already be a C# INotification object. A Lua table does not
			// satisfy CheckObject.
			PureMVC.Interfaces.INotification arg0 = (PureMVC.Interfaces.INotification)LuaInterface.ToLua.CheckObject<PureMVC.Interfaces.INotification>(L, 2);
			obj.NotifyObservers(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int SendNotification(System.IntPtr L)
	{
		try
		{
			// SendNotification has several overloads, so the argument count is read directly
			// instead of using CheckArgsCount. The count includes self. For example,
			// facade:SendNotification("n", body) gives a top of 3 and takes the two-argument
			// overload.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
				string arg0 = LuaInterface.ToLua.CheckString(L, 2);
				obj.SendNotification(arg0);
				return 0;
			}
			else if (count == 3)
			{
				PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
				string arg0 = LuaInterface.ToLua.CheckString(L, 2);
				// ToVarObject accepts any Lua value as the body, so unlike the name, the body's
				// type is not checked here.
				object arg1 = LuaInterface.ToLua.ToVarObject(L, 3);
				obj.SendNotification(arg0, arg1);
				return 0;
			}
			else if (count == 4)
			{
				PureMVC.Patterns.Facade obj = (PureMVC.Patterns.Facade)LuaInterface.ToLua.CheckObject<PureMVC.Patterns.Facade>(L, 1);
				string arg0 = LuaInterface.ToLua.CheckString(L, 2);
				object arg1 = LuaInterface.ToLua.ToVarObject(L, 3);
				// In the four-slot form, the fourth value must be a string. It is checked like the
				// name.
				string arg2 = LuaInterface.ToLua.CheckString(L, 4);
				obj.SendNotification(arg0, arg1, arg2);
				return 0;
			}

			// Any other count, such as 1 or 5, reaches luaL_throw with this message, and its
			// return value is returned from the callback.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: PureMVC.Patterns.Facade.SendNotification");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	private static int get_Instance(System.IntPtr L)
	{
		try
		{
			// The getter takes no self argument. It reads the static Facade.Instance on every
			// access and pushes whatever it holds at that moment.
			LuaInterface.ToLua.PushObject(L, PureMVC.Patterns.Facade.Instance);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
