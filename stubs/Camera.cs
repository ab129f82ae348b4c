// Stand-in for the Unity engine: Camera (main/allCameras lookup, a plain orthographic screen mapping, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (Camera cam in allCameras)
                    if (cam.gameObject.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var cams = new List<Camera>();
                foreach (Camera cam in FindObjectsOfType<Camera>())
                    if (cam.enabled)
                        cams.Add(cam);
                return cams.ToArray();
            }
        }

        // One world unit is one pixel, centred on the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(position.x - cam.x + Screen.width / 2f, position.y - cam.y + Screen.height / 2f, position.z - cam.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 cam = transform.position;
            // Rotation is ignored: the ray always points along +z, where Unity's follows the
            // camera's facing.
            return new Ray(new Vector3(pos.x + cam.x - Screen.width / 2f, pos.y + cam.y - Screen.height / 2f, cam.z), Vector3.forward);
        }
    }
}
