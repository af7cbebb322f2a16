/*
 * Builds and caches UI screen objects from prefabs named in the screen manager's configuration.
 * InitUIElements copies each configured screen that has a prefab name into uiElements and indexes
 * them by screen id. LoadElement looks an id up and loads its prefab from Resources once. It then
 * instantiates the prefab under the UI root whose layer matches, tags the copy with a
 * UIElementAutoRef holding the id, and keeps it for reuse. IncRef and DecRef counts decide when
 * the cached instance is forgotten and when UnloadUnused may drop the prefab. The async entry
 * points park a single pending request in fields, so a second request is refused until the first
 * finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using static UIObjects;

public class ScreenFactory : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Instance is null until this component has awoken, and the last instance to
	/// awake replaces any earlier one.
	/// </summary>
	private static ScreenFactory m_instance;
	public static ScreenFactory Instance { get { return m_instance; } }
	
	public class UIElement
	{
		public UIElement(UIScreen id, string prefab)
		{
			this.id = id;
			this.prefab = prefab;
		}
		public UIScreen id;
		public string prefab;
		/// <summary>
		/// IncRef calls minus DecRef calls; DecRef forgets createdInstance when this reaches
		/// exactly zero, and UnloadUnused only drops the prefab while it is zero or below.
		/// </summary>
		public int refCount;
		
		public GameObject loadedPrefab;
		public GameObject createdInstance;
	}
	
	public UIElement[] uiElements;
	public GameObject[] uiRoots;
	
	public const string TAG_DESTROY_ON_HIDE = "DestroyOnHide";
	private const string LOG_TAG = "[ScreenFactory]";
	
	private void Awake()
	{
		m_instance = this;
	}
	
	private Dictionary<UIScreen, UIElement> m_elementDict;
	
	private void CreateElementDictionary()
	{
		m_elementDict = new Dictionary<UIScreen, UIElement>();
		foreach (UIElement element in uiElements)
		{
			// Dictionary.Add throws on a duplicate id, so two configured entries for the same
			// screen stop the build at the second one.
			m_elementDict.Add(element.id, element);
		}
	}
	
	public void LoadElementAsync(UIScreen screen)
	{
		LoadElementAsync(screen, null);
	}
	
	public delegate void ElementLoadedHandler(GameObject screenObj, object passby);
	// WHEN THE ELEMNT IS LOADED, ElementLoadHandler WILL BE CALLED.
	public void LoadElementAsync(UIScreen screen, ElementLoadedHandler onLoaded)
	{
		LoadElementAsync(screen, onLoaded, null);
	}
	
	public void LoadElementAsync(UIScreen screen, ElementLoadedHandler onLoaded, object passby)
	{
		// None is the idle value of m_loadScreenAsync, so it cannot be requested itself.
		if (screen == UIScreen.None)
		{
			CLog.LogError("Invalid screen to load: " + screen);
			return;
		}
		
		if (m_loadScreenAsync != UIScreen.None)
		{
			CLog.LogError("Another LoadScreenAsync is in process: " + m_loadScreenAsync + ". Not able to LoadScreenAsync: " + screen);
			return;
		}
		
		// The request is stored in fields because the coroutine is started by name and takes no
		// arguments.
		m_loadScreenAsync = screen;
		m_loadScreenAsyncOnLoaded = onLoaded;
		m_loadScreenAsyncPassby = passby;
		StartCoroutine("LoadElementAsyncProcess");
	}
	
	// AND YOU WILL SEE, THIS IS FALSE ASYNC!!!
	private void LoadElementAsyncProcess()
	{
		UIScreen screen = m_loadScreenAsync;
		GameObject screenObj = LoadElement(screen);
		m_loadScreenAsync = UIScreen.None;
		if (m_loadScreenAsyncOnLoaded != null)
		{
			// The callback and passby are copied and the fields cleared before the call, so a new
			// load started from inside the handler keeps its own callback and passby.
			ElementLoadedHandler onLoaded = m_loadScreenAsyncOnLoaded;
			object passby = m_loadScreenAsyncPassby;
			m_loadScreenAsyncOnLoaded = null;
			m_loadScreenAsyncPassby = null;
			// CALL DELEGATE ON LOADED.
			onLoaded(screenObj, passby);
		}
	}
	
	private UIElement GetElement(UIScreen id)
	{
		// Null until InitUIElements has run; until then every lookup fails and LoadElement logs an
		// error.
		if (m_elementDict == null)
		{
			return null;
		}
		UIElement element;
		if (!m_elementDict.TryGetValue(id, out element))
		{
			return null;
		}
		return element;
	}
	
	private UIScreen m_loadScreenAsync;
	private ElementLoadedHandler m_loadScreenAsyncOnLoaded;
	private object m_loadScreenAsyncPassby; // Passed by and holder for object.
	
	public GameObject LoadElement(UIScreen id, bool useInstance = true)
	{
		UIElement element = GetElement(id);
		if (element == null)
		{
			CLog.LogError("UI element cfg not found: \"" + id + "\"");
			return null;
		}
		
		// With useInstance false a new copy is made each time, and it replaces the cached
		// createdInstance.
		if (useInstance && element.createdInstance != null)
		{
			return element.createdInstance;
		}
		
		if (element.loadedPrefab == null)
		{
			GameObject prefab = Resources.Load(element.prefab, typeof(GameObject)) as GameObject;
			
			if (prefab == null)
			{
				CLog.LogError("UI element prefab not found: \"" + element.prefab + "\"");
				return null;
			}
			
			element.loadedPrefab = prefab; 
		}
	
		// Roots are matched by layer: a prefab on layer 5 goes under the first uiRoots entry whose
		// layer is 5.
		GameObject root = FindProperUIRoot(element.loadedPrefab);
		if (root == null)
		{
			CLog.LogError("Can't find proper UI root for \"" + element.loadedPrefab.name + "\"");
			return null;
		}
		
		GameObject instance = NGUITools.AddChild(root, element.loadedPrefab);
		if (instance == null)
		{
			CLog.LogError("Can't create element game object for \"" + element.loadedPrefab.name + "\"");
			return null;
		}
		
		instance.name = element.loadedPrefab.name;
		
		UIElementAutoRef autoRef = instance.AddComponent<UIElementAutoRef>();
		autoRef.id = id;

		element.createdInstance = instance;
		return instance;
	}
	
	private GameObject FindProperUIRoot(GameObject prefab)
	{
		return System.Array.Find(uiRoots, delegate(GameObject c) {
			return c.layer == prefab.layer;
		});
	}
	
	public void IncRef(UIScreen id)
	{
		UIElement element = GetElement(id);
		if (element == null)
		{
			return;
		}
		
		++element.refCount;
	}
	
	public void DecRef(UIScreen id)
	{
		UIElement element = GetElement(id);
		if (element == null)
		{
			return;
		}

		// The instance is only forgotten here, not destroyed; the next LoadElement makes a fresh
		// one.
		--element.refCount;
		if (element.refCount == 0)
		{
			if (element.createdInstance != null)
			{
				element.createdInstance = null;
			}
		}
	}
	
	public bool UnloadUnused()
	{
		bool didUnload = false;
		
		foreach (UIElement element in uiElements)
		{
			// A prefab is dropped only if nothing holds a reference and one was loaded; the next
			// LoadElement reloads it from Resources.
			if (element.refCount > 0 || element.loadedPrefab == null)
			{
				continue;
			}
			
			element.loadedPrefab = null;
			
			didUnload = true;
		}
		
		return didUnload;
	}
	
	public void InitUIElements()
	{
		UIScreenCfg[] screens = TUIScreenMgr.Instance.screens;
		// Sized for every configured screen, then shrunk to the ones with a prefab name: 5 configs
		// with 2 null names give an array of 3.
		uiElements = new UIElement[screens.Length];
		int x = 0;
		foreach (UIScreenCfg screen in screens)
		{
			if (screen.prefabName != null)
			{
				uiElements[x] = new UIElement(screen.screen, screen.prefabName);
				++x;
			}
		}
		System.Array.Resize(ref uiElements, x);
		
		// Runs after the array is final, because the dictionary holds the same element objects.
		CreateElementDictionary();
	}
}
