using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// The game's own base for its components.
    /// </summary>
    public class GFMonoBehaviour : MonoBehaviour
    {
    }
}
