using UnityEngine;

/// <summary>
/// Lets Unity serialize these fields, so a PoolInfo kept in a component's field or list can be
/// edited in the Inspector.
/// </summary>
[System.Serializable]
public class PoolInfo
{
    /// <summary> 对象池名字 </summary>
    public string poolName;
    /// <summary> 对象 </summary>
    public GameObject prefab;
    public int poolSize;
    /// <summary> 是否是定长</summary>
    public bool fixedSize;
}
