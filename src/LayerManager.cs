using UnityEngine;

public class LayerManager : Manager
{
    /// <summary>
    /// The transform under which screens are opened.
    /// </summary>
    public Transform UIRoot { get; private set; }

    public override void Initialize()
    {
        UIRoot = new GameObject("UIRoot", typeof(RectTransform)).transform;
        UIRoot.SetParent(transform);
    }
}
