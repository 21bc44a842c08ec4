// Stand-in for Unity's Camera: settings and Camera.main, no drawing.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private OpaqueSortMode _opaqueSortMode;

        public OpaqueSortMode opaqueSortMode { get { return _opaqueSortMode; } set { _opaqueSortMode = value; } }

        /// <summary>The first enabled camera on an active object tagged MainCamera, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }
}
