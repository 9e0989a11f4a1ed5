using UnityEngine;

/// <summary>
/// Base of the game's views.
/// </summary>
public class BaseView : MonoBehaviour {
}
