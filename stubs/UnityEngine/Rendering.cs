// Stand-in for Unity's rendering and audio types: plain holders of what they are told.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            if (!s_shaders.TryGetValue(name, out s))
                s_shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        public Material() { }

        public Shader shader { get; set; }

        // a property exists once something was set on it
        public bool HasProperty(string propertyName) { return m_props.ContainsKey(propertyName); }
        public void SetTexture(string propertyName, Texture texture) { m_props[propertyName] = texture; }
    }

    public sealed class ProceduralMaterial : Material
    {
        public bool isProcessing { get { return false; } }
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture { }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        public Material[] materials { get { return m_materials; } set { m_materials = value ?? new Material[0]; } }
        public Material[] sharedMaterials { get { return m_materials; } set { materials = value; } }
        public Transform probeAnchor { get; set; }
        public bool useLightProbes { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    // Screen mapping is a plain orthographic one around the camera position.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (GameObject go in Engine.s_objects)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.m_components)
                            if (c is Camera && ((Camera)c).enabled && !c.m_destroyed)
                                list.Add((Camera)c);
                list.Sort((a, b) => a.depth.CompareTo(b.depth));
                return list.ToArray();
            }
        }

        float Scale { get { return Screen.height / (2f * (orthographicSize <= 0f ? 1f : orthographicSize)); } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            return new Vector3(Screen.width * 0.5f + p.x * Scale, Screen.height * 0.5f + p.y * Scale, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = new Vector3((position.x - Screen.width * 0.5f) / Scale, (position.y - Screen.height * 0.5f) / Scale, position.z);
            return transform.TransformPoint(p);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward); }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }
}
