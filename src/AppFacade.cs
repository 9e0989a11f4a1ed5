/*
 * Extends the PureMVC facade into the app's singleton entry point. Startup records the main
 * GameObject and sends the SPLASH notification, and the commands registered in
 * InitializeController handle the notifications that follow. It also keeps one manager component
 * per type on the main object, keyed by the type's simple name.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine;

public class AppFacade : Facade
{
    GameObject mMainObject;
    Dictionary<string, IManager> mManagers = new Dictionary<string, IManager>();

    protected AppFacade() : base()
    {
    }

    static public AppFacade Instance
    {
        get
        {
            // The second null test under the lock stops two threads from each creating an
            // instance.
            if (m_instance == null)
            {
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null) m_instance = new AppFacade();
                }
            }
            return (AppFacade)m_instance;
        }
    }

    protected override void InitializeController()
    {
        base.InitializeController();

        RegisterCommand(NotiConst.SPLASH, typeof(SplashCommand));
        RegisterCommand(NotiConst.PRELOAD, typeof(PreloadCommand));
        RegisterCommand(NotiConst.STARTUP, typeof(StartupCommand));
    }

    /// <summary>
    /// 启动应用
    /// </summary>
    public void Startup(GameObject main)
    {
        mMainObject = main;

        SendNotification(NotiConst.SPLASH);
    }

    public T AddManager<T>() where T : Component, IManager
    {
        // Lookups must use the same concrete type, because the key is the simple type name; two
        // types with equal names in different namespaces share one slot. Startup must run first,
        // because components are added to mMainObject.
        string key = typeof(T).Name;
        IManager mgr = null;
        if (!mManagers.TryGetValue(key, out mgr))
        {
            mgr = mMainObject.AddComponent<T>();
            mManagers.Add(key, mgr);
        }
        return (T)mgr;
    }

    public T GetManager<T>() where T : IManager
    {
        string key = typeof(T).Name;
        IManager mgr = null;
        if (mManagers.TryGetValue(key, out mgr))
        {
            return (T)mgr;
        }
        return default(T);
    }

    public void RemoveManager<T>() where T : IManager
    {
        string key = typeof(T).Name;
        IManager mgr = null;
        if (mManagers.TryGetValue(key, out mgr))
        {
            UnityEngine.Object.Destroy((Component)mgr);
            mManagers.Remove(key);
        }
    }

    public GameObject MainObject
    {
        get
        {
            return mMainObject;
        }
    }
}
