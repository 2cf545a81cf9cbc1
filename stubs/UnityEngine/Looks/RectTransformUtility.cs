// Stand-in for UnityEngine's RectTransformUtility (screen points onto a RectTransform's plane).
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // Without a camera (screen-space overlay) the screen point is the world point, on the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 screen = new Vector3(screenPoint.x, screenPoint.y, 0f);
            Ray ray = cam == null ? new Ray(screen, Vector3.forward) : cam.ScreenPointToRay(screen);
            Vector3 normal = rect.rotation * Vector3.back;
            float facing = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(facing) < 1e-6f)
            {
                return false;
            }
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / facing;
            if (cam != null && distance < 0f)
            {
                return false;
            }
            worldPoint = ray.origin + ray.direction * distance;
            return true;
        }
    }
}
