// Stand-in for ProCamera2D's Utils (the world size a camera sees).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public static class Utils
    {
        // Width and height of the camera's view at the given distance in front of it.
        public static Vector2 GetScreenSizeInWorldCoords(Camera gameCamera, float distance = 10f)
        {
            float height = gameCamera.orthographic
                ? 2f * gameCamera.orthographicSize
                : 2f * distance * Mathf.Tan(gameCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(height * gameCamera.aspect, height);
        }
    }
}
