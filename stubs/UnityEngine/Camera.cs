// Stand-in for UnityEngine.Camera / Ray (Unity engine): camera data; screen and world points map one to one. Nothing is
// rendered, but each frame every enabled camera calls OnPostRender on its object's behaviours, with GL drawing to its targetTexture.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public bool orthographic { get; set; } = true;
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in s_Cameras)
                    if (!c.m_Destroyed && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>The camera rendering now; as nothing renders here, the main camera.</summary>
        public static Camera current => main;

        internal override void OnAddedInternal() => s_Cameras.Add(this);

        internal override void OnDestroyInternal()
        {
            s_Cameras.Remove(this);
            base.OnDestroyInternal();
        }

        // After LateUpdate, as Unity renders: each enabled camera, then its object's enabled behaviours' OnPostRender.
        internal static void Render()
        {
            foreach (var c in s_Cameras.ToArray())
            {
                if (c.m_Destroyed || !c.isActiveAndEnabled) continue;
                GL.Target = c.targetTexture;
                foreach (var b in c.GetComponents<MonoBehaviour>())
                    if (b.m_Started && b.isActiveAndEnabled) Lifecycle.Call(b, "OnPostRender");
            }
            GL.Target = null;
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
    }
}
