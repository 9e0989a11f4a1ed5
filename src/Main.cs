using UnityEngine;

/// <summary>
/// 游戏入口, on the first object.
/// </summary>
public class Main : MonoBehaviour
{
    void Start()
    {
        AppFacade.Instance.Startup(gameObject);
    }
}
