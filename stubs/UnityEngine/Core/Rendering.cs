// Stands in for UnityEngine's renderers, MeshFilter, TextMesh and Camera (60° perspective over the 1080x1920 screen).
namespace UnityEngine
{
    /// <summary>
    /// Renderers only store material and sprite values. Camera keeps the list of enabled cameras
    /// that main searches, and projects points and rays from its field of view and the fixed
    /// screen's aspect ratio, not from a camera rect.
    /// </summary>
    public class Renderer : Component
    {
        Material m_Material;
        bool m_Instanced;
        public bool enabled = true;
        public int sortingOrder;
        public Material sharedMaterial { get => m_Material; set { m_Material = value; m_Instanced = false; } }
        // The first read makes this renderer's own copy, as in Unity.
        public Material material
        {
            get
            {
                if (!m_Instanced) { m_Material = m_Material != null ? Instantiate(m_Material) : new Material(Shader.Find("Sprites/Default")); m_Instanced = true; }
                return m_Material;
            }
            set { m_Material = value; m_Instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public sealed class TextMesh : Component { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        static readonly System.Collections.Generic.List<Camera> s_Enabled = new System.Collections.Generic.List<Camera>();
        internal override void Internal_OnEnable() => s_Enabled.Add(this);
        internal override void Internal_OnDisable() => s_Enabled.Remove(this);

        // The enabled camera tagged MainCamera.
        public static Camera main => s_Enabled.Find(c => c.CompareTag("MainCamera"));

        float TanHalf => (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
        static float Aspect => (float)Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = v.z * TanHalf;
            return new Vector3((v.x / (h * Aspect) * 0.5f + 0.5f) * Screen.width, (v.y / h * 0.5f + 0.5f) * Screen.height, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var d = new Vector3((pos.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (pos.y / Screen.height * 2f - 1f) * TanHalf, 1f);
            Vector3 dir = transform.rotation * d;
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }
    }
}
