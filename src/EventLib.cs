/*
 * Wraps a multicast delegate as a named event: handlers are connected and disconnected one at a
 * time or all at once, and Fire calls them synchronously in connection order.
 */
using System;

public class EventLib
{
    string mName = string.Empty;

    public EventLib(string name)
    {
        mName = name;
    }

    public delegate void EventHandler(object data); 
    private event EventHandler mHandler;

    public void Connect(EventHandler handler)
    {
        mHandler += handler;
    }

    public void Disconnect(EventHandler handler)
    {
        mHandler -= handler;
    }

    public void DisconnectAll()
    {
        if (mHandler == null)
        {
            return;
        }
        // Removing each entry of the invocation list leaves mHandler null.
        Delegate[] list = mHandler.GetInvocationList();
        for (int i = 0; i < list.Length; i++)
        {
            mHandler -= list[i] as EventHandler;
        }
    }

    public void Fire(object data)
    {
        if (mHandler != null)
        {
            mHandler(data);
        }
    }
}
