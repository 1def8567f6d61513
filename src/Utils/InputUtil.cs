/*
 * Tests whether a touch ending this frame lands on a given collider by casting a ray from the main
 * camera through the touch point.
 */
using UnityEngine;

namespace Utils {
    public static class InputUtil {

        private static Vector2 lastTouchPosition = Vector2.zero;
        private static Ray cachedRay = new Ray(Vector3.zero, Vector3.zero);
        public static bool IsPressed(Collider collider) {
            for (int i = 0, l = Input.touches.Length; i < l; ++i) {
                Touch touch = Input.touches[i];
                if (touch.phase == TouchPhase.Ended) {
                    Ray ray;
                    // The cached ray is reused when the position matches the previous one; only
                    // the first ended touch is tested, since the method returns there.
                    if (lastTouchPosition != touch.position) {
                        lastTouchPosition = touch.position;
                        ray = cachedRay = Camera.main.ScreenPointToRay(lastTouchPosition);
                    } else {
                        ray = cachedRay;
                    }
                    RaycastHit hit;
                    return collider.Raycast(ray, out hit, float.PositiveInfinity);
                }
            }
            return false;
        }
    }
}
