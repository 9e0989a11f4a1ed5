/*
 * At startup, scales this object up uniformly when the screen is narrower than 9:16.
 */
using UnityEngine;

public class ScreenAdjustor : MonoBehaviour {
    void Start() {
        float baseAspect = 0.5625f;
        float currentAspect = (float)Screen.width / Screen.height;
        if (currentAspect < baseAspect) {
            // For example, a 0.5 aspect gives a scale of 0.5625 / 0.5 = 1.125.
            float scale = baseAspect / currentAspect;
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
