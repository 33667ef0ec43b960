// Stand-in for the Unity engine (UnityEngine): Camera (orthographic mapping between screen pixels and world units).
namespace UnityEngine
{
    /// <summary>world = camera position + (pixel - screen / 2) * (2 * orthographicSize / Screen.height); rotation is ignored.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public float depth;

        /// <summary>The first active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in World.cameras)
                    if (!c.destroyed && c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy)
                        return c;
                return null;
            }
        }

        float unitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        /// <summary>z of the result is the camera's z plus position.z.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = unitsPerPixel;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float k = unitsPerPixel;
            return new Vector3((position.x - c.x) / k + Screen.width / 2f, (position.y - c.y) / k + Screen.height / 2f, position.z - c.z);
        }

        /// <summary>From the world point at the camera's z, towards +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }
}
