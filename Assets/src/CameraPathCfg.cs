/// <summary>
/// Reads a comma-separated text asset, skipping its header line, into a map from camera name to an
/// ordered list of path names; each row gives a name and a colon-separated list of paths. Load must
/// succeed before any lookup, because the lookups read m_params. GetCameraPathByIndex wraps the
/// index around the list, and GetStartCameraPathName returns the first path.
/// </summary>
[FileHelpers.IgnoreEmptyLines]
[FileHelpers.IgnoreFirst]
[FileHelpers.DelimitedRecord(",")]
public class CameraPathPrototype
{
	public string pathName;
	public string pathDetail;
	
	public System.Collections.Generic.List<string> GetCameraPathList()
	{
		// For example, "p1:p2:p3" gives ["p1","p2","p3"], and an empty field gives one empty
		// string.
		string[] temp = pathDetail.Split (new char[]{ ':' });
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
		foreach (string str in temp)
		{
			list.Add(str);
		}
		
		return list;
	}

}

public class CameraPathCfg : IAsset
{
	private System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> m_params;
	
	public bool Load(string bundleName, string assetName)
	{
		UnityEngine.TextAsset textAsset = ResourceMgr.Load(bundleName, assetName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
		if (textAsset == null)
			return false;
		
		FileHelpers.FileHelperEngine engine = new FileHelpers.FileHelperEngine(typeof(CameraPathPrototype));

		CameraPathPrototype[] objs = engine.ReadString (textAsset.text) as CameraPathPrototype[];
		
		m_params = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> ();
		foreach (CameraPathPrototype obj in objs) {
			// Add throws on a repeated pathName, so names must be unique in the file.
			m_params.Add (obj.pathName, obj.GetCameraPathList ());
		}
		
		return true;
	}
	
	public System.Collections.Generic.List<string> GetPathesByName(string name)
	{
		System.Collections.Generic.List<string> pathes = null;
		m_params.TryGetValue (name, out pathes);			
		return pathes;
	}

	public string GetCameraPathByIndex(string cameraName , int index)
	{
		System.Collections.Generic.List<string> pathes = GetPathesByName (cameraName);
		
		if (pathes == null || pathes.Count <= 0)
			return null;

		// Wraps around: with 3 paths, index 4 gives index 1.
		index = index % pathes.Count;
		
		return pathes[index];
	}
	
	public string GetStartCameraPathName(string cameraName)
	{
		System.Collections.Generic.List<string> pathes = GetPathesByName (cameraName);
		
		if (pathes == null || pathes.Count <= 0)
			return null;
			
		return pathes[0];
	}




}
