// Stand-in for Unity's Camera: the view settings, the main camera lookup and screen/world point conversion.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public partial class Camera : Behaviour
    {
        static readonly List<Camera> s_Cameras = new List<Camera>();

        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = Physics.AllLayers;
        public float depth;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float[] layerCullDistances = new float[32];
        public bool layerCullSpherical;
        public bool useOcclusionCulling = true;
        public bool allowHDR;
        public bool hdr;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public int eventMask = Physics.AllLayers;
        Matrix4x4? m_Projection;

        internal override void OnAdded() { s_Cameras.Add(this); }
        internal override void DestroyComponent() { s_Cameras.Remove(this); base.DestroyComponent(); }

        static Camera s_ArtCamera;

        /// <summary>The first enabled camera tagged MainCamera; with none, a placeholder scene's own (made once, a camera alone).</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in s_Cameras)
                    if (c && c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera")) return c;
                if (s_ArtCamera || UnityEngine.SceneManagement.SceneManager.s_Placeholders.Count == 0) return null;
                GameObject go = new GameObject("Main Camera");    // the camera alone: what else it holds, the code adds
                go.tag = "MainCamera";
                s_ArtCamera = go.AddComponent<Camera>();
                return s_ArtCamera;
            }
        }
        /// <summary>
        /// This stub returns the main camera, while Unity's current is the camera now rendering and
        /// null outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> r = new List<Camera>();
                foreach (Camera c in s_Cameras) if (c && c.isActiveAndEnabled) r.Add(c);
                return r.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        /// <summary>
        /// The setter does nothing here; in Unity an assigned aspect overrides the pixel-rect ratio
        /// until ResetAspect is called.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }
        public Rect pixelRect
        {
            // This stub always scales by the Screen size, even when targetTexture is set; Unity
            // measures against the target texture in that case.
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (m_Projection.HasValue) return m_Projection.Value;
                if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { m_Projection = value; }
        }
        public void ResetProjectionMatrix() { m_Projection = null; }
        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
        }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = worldToCameraMatrix.MultiplyPoint(position);
            Vector4 clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
            Vector3 far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
            Vector3 dir = (far - near).normalized;
            Vector3 fwd = transform.forward;
            float along = Vector3.Dot(dir, fwd);
            if (orthographic) return near + fwd * (position.z - nearClipPlane);
            return transform.position + dir * (along == 0f ? position.z : position.z / along);
        }
        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { Rect r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(a, b - a);
        }

        /// <summary>
        /// Render and the three replacement-shader methods have empty bodies in this stub, so
        /// nothing is drawn and no shader is kept, unlike Unity.
        /// </summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
        public void SetReplacementShader(Shader shader, string replacementTag) { }
        public void ResetReplacementShader() { }
        /// <summary>
        /// This stub copies only the fields listed plus position and rotation, leaving
        /// targetTexture, layerCullDistances and the rest unchanged; Unity copies all camera
        /// settings, including the layer cull distances.
        /// </summary>
        public void CopyFrom(Camera other)
        {
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; cullingMask = other.cullingMask; depth = other.depth;
            nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; fieldOfView = other.fieldOfView;
            orthographic = other.orthographic; orthographicSize = other.orthographicSize; rect = other.rect;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
    }
}
