/// <summary>
/// 角色辅助类
/// </summary>
using UnityEngine;

public class CharacterHelper
{
	public const string BRDF_PROPERTY_NAME = "_BRDFTex";
	/// <summary>
	/// Resolved once when the class is first used; RefreshShaders falls back to it for any material
	/// whose shader name no longer resolves.
	/// </summary>
	public static Shader DEFAULT_SHADER = Shader.Find("Diffuse");
	
	/// <summary>
	/// 从Resources加载角色
	/// </summary>
	public static GameObject LoadCharacter(string name, Transform root)
	{
		if (string.IsNullOrEmpty(name)) {
			return null;
	    }
		
		// The prefab must sit under a Resources folder at Character/<name>; an empty name or a
		// missing asset returns null before anything is instantiated.
		string path = "Character/" + name;
		Object assets = Resources.Load(path);
        if (assets == null) {
            return null;
        }
		
		GameObject character = Object.Instantiate(assets) as GameObject;
		SetupCharacter(character, name, root);
		return character;
	}
	
	/// <summary>
	/// 加载完角色
	/// </summary>
    public static void SetupCharacter(GameObject character, string name, Transform root, Transform lightProbeRoot = null)
    {
        if (!string.IsNullOrEmpty(name)) {
            character.name = name;
        }
		
		// Setting parent keeps the world transform by rewriting localScale, so the prefab's own
		// local scale is saved and restored after reparenting.
		Vector3 scale = character.transform.localScale;
        character.transform.parent = root;
		character.transform.localScale = scale;
		character.transform.localPosition = Vector3.zero;
		character.transform.localRotation = Quaternion.identity;
		
		// 光照探照物
        if (lightProbeRoot == null) {
            lightProbeRoot = root;
        }
		
		string name1 = "LightAnchor";
		// Every character set up under the same probe root shares one LightAnchor child; it is
		// created only once, 1.5 units above that root.
		Transform probeAnchor = lightProbeRoot.FindChild(name1);
		if (probeAnchor == null) {
		    GameObject anchor = new GameObject(name1);
		    probeAnchor = anchor.transform;
		    probeAnchor.parent = lightProbeRoot;
			probeAnchor.localScale = Vector3.one;
		    probeAnchor.localPosition = new Vector3(0, 1.5f, 0);
		    probeAnchor.localRotation = Quaternion.identity;
		}
		
		// Only the renderer on the character's root object is checked, not its children, and the
		// anchor is assigned only when that renderer already samples light probes.
		SkinnedMeshRenderer renderer = character.GetComponent<Renderer>() as SkinnedMeshRenderer;
		if (renderer != null && renderer.useLightProbes) {
		    renderer.probeAnchor = probeAnchor;
		}
    }
	
	/// <summary>
	/// 销毁角色
	/// </summary>
	public static void DestroyCharacter(GameObject character)
	{
		if (character == null) return;
		
		// Clear Materials
		Renderer[] renderers = character.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in renderers) {
			// Reading materials creates per-renderer material instances, which are not freed with
			// the GameObject, so each one is destroyed explicitly before the object itself.
			Material[] mats = renderer.materials;
			foreach (Material m in mats) {
				Object.DestroyImmediate(m);
			}
		}
		
		Object.DestroyImmediate(character);
	}
	
	/// <summary>
	/// 刷新角色渲染器Shaders
	/// </summary>
	public static void RefreshShaders(GameObject obj)
	{
		Texture brdf = BRDFTextureSelector.CurrentTexture;
		
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in renderers) {
		    renderer.useLightProbes = true;
			// Shared materials are changed in place, so the new shader and BRDF texture reach
			// every object that uses the same material asset.
			Material[] mats = renderer.sharedMaterials;
			foreach (Material m in mats) {
			    string shaderName = m.shader.name;
				// Looking the shader up again by its own name rebinds the material to the
				// currently loaded shader; on fallback to Diffuse, no BRDF texture is set.
				Shader shader = Shader.Find(shaderName);
				if (shader == null) {
					m.shader = DEFAULT_SHADER;
				} else {
					m.shader = shader;
					if (brdf != null && m.HasProperty(BRDF_PROPERTY_NAME)) {
						m.SetTexture(BRDF_PROPERTY_NAME, brdf);	
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 判断程序纹理是否在处理中
	/// </summary>
	public static bool IsProcessing(GameObject obj)
	{
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in renderers) {
			Material[] mats = renderer.sharedMaterials;
			foreach (Material m in mats) {
				// The exact type check matches only ProceduralMaterial, and the scan stops at the
				// first one still generating its textures.
				if (m.GetType() == typeof(ProceduralMaterial)) {
					ProceduralMaterial pm = m as ProceduralMaterial;
					if (pm.isProcessing) {
						return true;
					}
				}
			}
		}
		
		return false;
	}
}
