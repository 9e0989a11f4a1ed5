/*
 * Base manager component that caches the AppFacade singleton; Initialize is empty.
 */
using UnityEngine;

public class Manager : MonoBehaviour, IManager
{
    protected AppFacade facade = null;

    public Manager()
    {
        facade = AppFacade.Instance;
    }

    public virtual void Initialize()
    {
    }
}
