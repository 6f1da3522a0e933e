// Stand-in for UnityEngine's Camera and Screen (engine not available here): a perspective projection from the camera's transform; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>Pixels; the host may set them (720 x 1280 by default).</summary>
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
    }

    public class Camera : Behaviour
    {
        static readonly List<Camera> enabledCameras = new List<Camera>();

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                enabledCameras.RemoveAll(camera => camera == null);
                return enabledCameras.Find(camera => camera.tag == "MainCamera");
            }
        }

        internal override void EngineOnEnable() { enabledCameras.Add(this); }

        internal override void EngineOnDisable() { enabledCameras.Remove(this); }

        internal override void EngineOnDestroy() { enabledCameras.Remove(this); }

        /// <summary>Half the view's height and width at distance 1 in front of the camera.</summary>
        Vector2 HalfExtents()
        {
            float halfHeight = MathF.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            return new Vector2(halfHeight * Screen.width / Screen.height, halfHeight);
        }

        /// <summary>Pixels from the bottom-left corner; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents();
            return new Vector3((local.x / (local.z * half.x) + 1f) * 0.5f * Screen.width,
                (local.y / (local.z * half.y) + 1f) * 0.5f * Screen.height, local.z);
        }

        /// <summary>The world point at the screen pixel (x, y) and distance z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents();
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * half.x * position.z,
                (position.y / Screen.height * 2f - 1f) * half.y * position.z, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
