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
        readonly Material[] m_materials = new Material[0];

        public Material[] materials { get { return m_materials; } }
        public Material[] sharedMaterials { get { return m_materials; } }
        public Transform probeAnchor { get; set; }
        public bool useLightProbes { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    // Screen mapping is a plain orthographic one around the camera position, the screen 10 units high.
    public class Camera : Behaviour
    {
        static float Scale { get { return Screen.height / 10f; } }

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
                return list.ToArray();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            return new Vector3(Screen.width * 0.5f + p.x * Scale, Screen.height * 0.5f + p.y * Scale, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = new Vector3((position.x - Screen.width * 0.5f) / Scale, (position.y - Screen.height * 0.5f) / Scale, 0f);
            return new Ray(transform.TransformPoint(p), transform.rotation * Vector3.forward);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }
}
