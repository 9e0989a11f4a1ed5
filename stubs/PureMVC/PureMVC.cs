// Stand-in for the PureMVC library: the facade, commands, proxies, mediators and notifications
// that AppFacade and the Lua wrap call, in one small working class set.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
    }

    public interface IProxy
    {
        string ProxyName { get; }
        void OnRegister();
        void OnRemove();
    }

    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }
}

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; private set; }
        public object Body { get; set; }
        public string Type { get; set; }
    }

    public class Facade
    {
        protected static volatile Facade m_instance;
        protected static readonly object m_staticSyncRoot = new object();

        readonly Dictionary<string, IProxy> proxies = new Dictionary<string, IProxy>();
        readonly Dictionary<string, Type> commands = new Dictionary<string, Type>();
        readonly Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();

        protected Facade()
        {
            // PureMVC's facade constructor runs InitializeFacade, which also sets up the model and
            // the view; here only InitializeController runs, and its base body is empty.
            InitializeController();
        }

        public static Facade Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_staticSyncRoot)
                    {
                        if (m_instance == null) m_instance = new Facade();
                    }
                }
                return m_instance;
            }
        }

        protected virtual void InitializeController()
        {
        }

        public void RegisterProxy(IProxy proxy)
        {
            proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public IProxy RetrieveProxy(string name)
        {
            return proxies.GetValueOrDefault(name);
        }

        public IProxy RemoveProxy(string name)
        {
            IProxy proxy;
            if (proxies.Remove(name, out proxy)) proxy.OnRemove();
            return proxy;
        }

        public bool HasProxy(string name)
        {
            return proxies.ContainsKey(name);
        }

        public void RegisterCommand(string notificationName, Type commandType)
        {
            commands[notificationName] = commandType;
        }

        public void RemoveCommand(string notificationName)
        {
            commands.Remove(notificationName);
        }

        public bool HasCommand(string notificationName)
        {
            return commands.ContainsKey(notificationName);
        }

        public void RegisterMediator(IMediator mediator)
        {
            if (mediators.ContainsKey(mediator.MediatorName)) return;
            mediators[mediator.MediatorName] = mediator;
            mediator.OnRegister();
        }

        public IMediator RetrieveMediator(string name)
        {
            return mediators.GetValueOrDefault(name);
        }

        public IMediator RemoveMediator(string name)
        {
            IMediator mediator;
            if (mediators.Remove(name, out mediator)) mediator.OnRemove();
            return mediator;
        }

        public bool HasMediator(string name)
        {
            return mediators.ContainsKey(name);
        }

        /// <summary>
        /// Unlike PureMVC, which reads a mediator's interests once at registration and calls
        /// observers in registration order, this stub always runs the mapped command first and then
        /// asks every mediator for its interests on each notification.
        /// </summary>
        public void NotifyObservers(INotification notification)
        {
            Type commandType;
            if (commands.TryGetValue(notification.Name, out commandType))
            {
                ((SimpleCommand)Activator.CreateInstance(commandType)).Execute(notification);
            }
            foreach (IMediator mediator in new List<IMediator>(mediators.Values))
            {
                if (mediator.ListNotificationInterests().Contains(notification.Name))
                {
                    mediator.HandleNotification(notification);
                }
            }
        }

        public void SendNotification(string notificationName)
        {
            NotifyObservers(new Notification(notificationName));
        }

        public void SendNotification(string notificationName, object body)
        {
            NotifyObservers(new Notification(notificationName, body));
        }

        public void SendNotification(string notificationName, object body, string type)
        {
            NotifyObservers(new Notification(notificationName, body, type));
        }
    }

    public class SimpleCommand
    {
        public virtual void Execute(INotification notification)
        {
        }

        public void SendNotification(string notificationName, object body = null, string type = null)
        {
            Facade.Instance.SendNotification(notificationName, body, type);
        }
    }
}
