// Stand-in for UnityEngine's Camera (projection between world, viewport and screen; nothing is drawn).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        // The first active, enabled camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return (float)pixelWidth / pixelHeight; }
        }

        // Half the width and height of the view at that distance (the same at any distance when orthographic).
        private Vector2 HalfExtent(float distance)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
            return new Vector2(h * aspect, h);
        }

        // Viewport x, y in 0..1 across the view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent(1f);
            float d = orthographic ? 1f : local.z;
            return new Vector3(0.5f + 0.5f * local.x / (half.x * d), 0.5f + 0.5f * local.y / (half.y * d), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        // From the near plane through the screen point, as Unity's rays start.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : (origin - transform.position).normalized;
            return new Ray(origin, direction);
        }

        // There is no renderer: the target is left as it is.
        public void Render()
        {
        }
    }
}
