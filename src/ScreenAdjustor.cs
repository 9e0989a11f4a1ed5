using UnityEngine;

public class ScreenAdjustor : MonoBehaviour {
    void Start() {
        float baseCameraPower = 0.5625f;
        float currentCameraPower = (float)Screen.width / (float)Screen.height;
        // Narrower than 9:16, e.g. aspect 0.45 scales by 0.5625/0.45 = 1.25.
        if (currentCameraPower < baseCameraPower) {
            float relativePower = baseCameraPower / currentCameraPower;
            transform.localScale = new Vector3(relativePower, relativePower, 1);
        }
    }
}
