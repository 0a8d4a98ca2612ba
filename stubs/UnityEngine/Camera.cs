// Stand-in for Unity's UnityEngine.Camera: no rendering; main camera lookup and a simple perspective
// projection for WorldToScreenPoint.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float _fieldOfView = 60f;

        public bool layerCullSpherical { get; set; }
        public float[] layerCullDistances { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled) return camera;
                }
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformPoint(position);
            // Only the field of view and the full screen size are used; Unity also applies the
            // camera's viewport rect and projection settings.
            float scale = Screen.height * 0.5f / Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = Mathf.Abs(local.z) < 0.0001f ? 0.0001f : local.z;
            return new Vector3(Screen.width * 0.5f + local.x / depth * scale, Screen.height * 0.5f + local.y / depth * scale, local.z);
        }
    }
}
