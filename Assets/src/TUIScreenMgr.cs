/*
 * Keeps a stack of UI screens in m_screenList, whose last entry is the current screen, and shows
 * or hides each screen's GameObjects through its UIScreenCfg. FindScreenCfg loads configs lazily.
 * Every push, move or removal re-runs SetCurTScreen, which gives the top screen a TUIScreen, its
 * focus setup and a panel depth taken from its stack position. A screen listed in a NavigationCfg
 * can open its navigation bar instead of being pushed, and closing or switching can hide that bar.
 * Static events report screen changes, and the static EnableOperation and DisableOperation toggle
 * global input blocking.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using static UIObjects;
using GameUtils;

using static Devices;

public class TUIScreenMgr : MonoBehaviour
{
	/// <summary>
	/// Pairs a navigation bar screen with the item screens it hosts, set in the inspector. A screen
	/// listed under several bars belongs to the first matching entry.
	/// </summary>
	[Serializable]
	public class NavigationCfg
	{
		public UIObjects.UIScreen screen;
		public UIObjects.UIScreen[] itemScreens;
		
		public bool ContainsItemScreen(UIObjects.UIScreen itemScreen)
		{
			foreach( UIObjects.UIScreen screen in itemScreens )
			{
				if( screen == itemScreen )
					return true;
			}
			return false;
		}
	}
	
	private static TUIScreenMgr m_instance = null;
	public static TUIScreenMgr Instance
	{
		get{ return m_instance; }
	}

	public UIObjects.UIScreenCfg [] screens;
	public NavigationCfg[] navigationCfgs;
	/// <summary>
	/// Mirrors of the current screen and bar for inspection. They are written only by SetCurTScreen
	/// and SetCurNavigaionBarScreen.
	/// </summary>
	public UIObjects.UIScreen debugCurScreen = UIObjects.UIScreen.None;
	public UIObjects.UIScreen debugCurNavigaionBarScreen = UIObjects.UIScreen.None;
	
	public bool supportAutoDepth = true;
	/// <summary>
	/// OnControllerTypeChange sets this to false for a touch screen controller and to true for any
	/// other type.
	/// </summary>
	public bool supportTouchKeyPatch = true;
	/// <summary>
	/// Depth step between stacked screens, used by AutoSetDepthOfUIPanel.
	/// </summary>
	private static int AUTO_DT_DEPTH = 50;
	
	private TUIScreen m_curTScreen = null;
	private UIObjects.UIScreen m_previousScreen = UIObjects.UIScreen.None;
	/// <summary>
	/// Stays None while no navigation bar is shown; it changes only through
	/// SetCurNavigaionBarScreen.
	/// </summary>
	private UIObjects.UIScreen m_curNavigaionBarScreen = UIObjects.UIScreen.None;

	public static event System.Action<UIObjects.UIScreen,UIObjects.UIScreen> OnScreenChanged = null;
	public static event System.Action<UIObjects.UIScreen> onPopUpScreen = null;
	
	public static event System.Action<UIObjects.UIScreen,UIObjects.UIScreen> onBeforeScreenChanged = null;
	public static event System.Action OnShowNavigationBar = null;
	public static event System.Action OnHideNavigationBar = null;
	
	public UIObjects.UIScreen initScreen = UIObjects.UIScreen.Root;
	
	/// <summary>
	/// Static so that EnableOperation and DisableOperation act only on a real change of state.
	/// </summary>
	private static bool m_isOperationEnabled = true;

	private void Awake() 
	{
		m_instance = this;
		// ScreenFactory's elements are initialized before SwitchScreen loads the first screen
		// through it. The stack is still empty here, so nothing is closed first.
		ScreenFactory.Instance.InitUIElements();

		SwitchScreen( initScreen );
	}
	
	private void Start () 
	{
		// Subscribed here and removed in OnDestroy, so NibiruObject.Instance must exist at both
		// points.
		NibiruObject.Instance.onControllerTypeChange += OnControllerTypeChange;
	}

	private void OnDestroy()
	{
		NibiruObject.Instance.onControllerTypeChange -= OnControllerTypeChange;
	}
	
	private void OnControllerTypeChange( ControllerTypes type )
	{
		if( type == ControllerTypes.TouchScreen )
		{
			supportTouchKeyPatch = false;
		}
		else
		{
			supportTouchKeyPatch = true;
		}
	}
	
	/// <summary>
	/// Screens in push order, with index Count - 1 as the top. A screen may appear more than once,
	/// and lookups then use the topmost copy.
	/// </summary>
	public System.Collections.Generic.List<UIObjects.UIScreen> m_screenList
		 = new System.Collections.Generic.List<UIObjects.UIScreen>(); 

	public int Count {
		get {
			return this.m_screenList.Count;
		}
	}

	public TUIScreen CurrentScreen {
		get {
			return this.m_curTScreen;
		}
	}

	public UIObjects.UIScreen PreviousScreen {
		get {
			return this.m_previousScreen;
		}
	}

	public UIObjects.UIScreenCfg FindScreenCfg( UIObjects.UIScreen screen, bool loadIfNotExist )
	{
	    // Linear search over the configured screens. With loadIfNotExist, a config whose
	    // mainElement is still null is loaded before being returned. A load that yields no main
	    // element is tried again on the next such call.
	    for ( int i = 0; i < this.screens.Length; i++ )
		{
	        if (this.screens[i].screen == screen)
			{
				if( this.screens[i].mainElement == null &&
					loadIfNotExist )
				{
					LoadScreen( screen, this.screens[i] );
				}
	            return this.screens[i];
	        }
	    }

	    return null;
	}
	
	public UIObjects.UIScreen GetCurrentScreen()
	{
		// An empty stack gives None; otherwise the last entry is returned. GetPrevScreen likewise
		// needs at least two entries.
		if( this.Count <= 0 )
			return UIObjects.UIScreen.None;
		
		int index = this.Count - 1;
		return m_screenList[index];
		
	}
	
	public UIObjects.UIScreen GetPrevScreen()
	{
		if( this.Count <= 1 )
			return UIObjects.UIScreen.None;
		
		int index = this.Count-2;
		return m_screenList[index];
	}
	
	private UIScreenCfg GetCurrentScreenCfg()
	{
		UIObjects.UIScreen screen = GetCurrentScreen();
		
		UIObjects.UIScreenCfg screenCfg = FindScreenCfg( screen, false );
		return screenCfg;
	}
	
	//indeed, Intentional repeated calls
	private void DisplayCurrentScreen( bool show )
	{
		// The config is looked up afresh on each call, so it follows the stack at call time.
		// AddScreen's calls before and after its push therefore affect two different screens.
		UIScreenCfg screenCfg = GetCurrentScreenCfg();
		DisplayScreen( screenCfg, show );
	}
	
	public void SetScreenActive(UIObjects.UIScreen screen, bool active, bool loadIfNotExist)
	{
		UIScreenCfg screenCfg = FindScreenCfg(screen,loadIfNotExist);
		DisplayScreen( screenCfg, active );
	}

	private static void DisplayScreen( UIScreenCfg cfg, bool show )
	{
		if( cfg == null || cfg.elements == null || cfg.elements.Length == 0 )
			return ;
		
		for( int index=0; index<cfg.elements.Length; index++ )
		{
			GameObject element = cfg.elements[index];
			if( element == null )
				continue;
			// SetActive runs only where the state differs, and null entries are skipped.
			if( element.activeSelf != show )
				element.SetActive(show);
		}
	}
	
	private void AddScreen( UIObjects.UIScreen screen, bool showPrev )
	{
		UIScreenCfg screenCfg = FindScreenCfg(screen,true);
		if( screenCfg == null )
			return ;
		
		// Shows or hides the old top according to showPrev before the push. SetCurTScreen and the
		// second call then act on the new top. A screen without a config leaves the stack
		// untouched.
		DisplayCurrentScreen(showPrev);
		
		m_screenList.Add(screenCfg.screen);
		
		SetCurTScreen();
		DisplayCurrentScreen(true);
	}
	
	//called by Pause
	public void MoveScreenToTop( UIObjects.UIScreen screen )
	{
		UIScreenCfg screenCfg = FindScreenCfg(screen, true ); 
		if( screenCfg == null )
			return ;
		
		// A screen that is not in the stack, or has no config, leaves everything unchanged. The
		// old top is not hidden.
		int index = FindScreenIndex(screen);
		if( index == -1 )
			return ;
		
		m_screenList.RemoveAt(index);
		m_screenList.Add(screen);
		
		SetCurTScreen();
		DisplayCurrentScreen(true);
	}

	//eg. GamePlayPause - GamePlay , if called by GamePlayPause.Resume
	public void SwapTopScreen()
	{
		int count = this.Count;
		if( count < 2 )
			return ;
		
		// The second entry from the top becomes the top, so [A, B, C] becomes [A, C, B]. With
		// fewer than two entries nothing happens.
		UIScreen screen = m_screenList[count-2];
		MoveScreenToTop(screen);
	}

	public void PopUpScreen( UIObjects.UIScreen screen, bool showPrev = true )
	{
		// When no bar is shown, a bar item opens its bar instead of being pushed. When a bar is
		// shown, an item of a different bar first closes every stacked screen and then opens that
		// bar. Every other case pushes the screen.
		UIObjects.UIScreen navigationBarScreen = GetBelongedNavigationBarScreen(screen);
		if( m_curNavigaionBarScreen == UIObjects.UIScreen.None )
		{
			if( navigationBarScreen == UIObjects.UIScreen.None )
			{
				AddScreen(screen, showPrev );
			}
			else
			{
				//此时screen来自于前一个navigationBar，可视为跨navigationBar操作
				ShowNavigationBar( navigationBarScreen, screen );
			}
		}
		else
		{
			if( navigationBarScreen == UIObjects.UIScreen.None )
			{
				//此时screen为未知页面，应保持当前navigationBar，并在其上添加新页面
				AddScreen( screen, showPrev );
			}
			else if( navigationBarScreen == m_curNavigaionBarScreen )
			{
				//此时screen属于当前navigationBar，应在当前navigationBar上添加新页面
				AddScreen( screen, showPrev );
			}
			else
			{
				//此时screen来自于前一个navigationBar，可视为跨navigationBar操作
				CloseAllScreens(true);
				ShowNavigationBar( navigationBarScreen, screen );
			}
		}
		
		// Fires on every call, whichever branch ran and even when nothing was added.
		if( TUIScreenMgr.onPopUpScreen != null ){
			TUIScreenMgr.onPopUpScreen( screen );
		}
	}
	
	private void LoadScreen( UIObjects.UIScreen screen, UIObjects.UIScreenCfg cfg )
	{
		// Shared elements go first in screenElements order and the main element last. So
		// elements[i] matches screenElements[i] for the shared part.
		List<GameObject> elements = new List<GameObject>();
		foreach( UIObjects.UIScreen uiElementId in cfg.screenElements )
		{
			elements.Add( ScreenFactory.Instance.LoadElement( uiElementId, false ) );
		}
		
		GameObject mainElement = ScreenFactory.Instance.LoadElement( screen, true );
		if( mainElement != null )
			elements.Add( mainElement );

		cfg.elements = elements.ToArray();
		cfg.mainElement = mainElement;
	}

	private void RemoveCurrentScreen()
	{
		UIObjects.UIScreen screen = GetCurrentScreen();
		RemoveScreen(screen);
	}
	
	private void RemoveScreen( UIObjects.UIScreen screen, List<UIScreen> keepElements = null )
	{
		UIScreenCfg cfg = FindScreenCfg(screen,false);
		if( cfg == null )
			return ;
		
		int index = FindScreenIndex(screen);
		if( index == -1 )
			return ;
		
		// Removes the topmost copy, which need not be the top of the stack. Its elements are
		// hidden and the new top is shown again, undoing a hide done by AddScreen with showPrev
		// false.
		this.m_screenList.RemoveAt(index);
		DisplayScreen( cfg, false );
		
		SetCurTScreen();
		DisplayCurrentScreen(true);
	}
	
	private void DestroyScreen( UIScreenCfg cfg, List<UIScreen> keepElements = null )
	{
		if( cfg.mainElement != null )
		{
			NGUITools.SetActive( cfg.mainElement, false );
			GameObject.Destroy(cfg.mainElement);
			cfg.mainElement = null;
		}
			
		for( int index=0; index<cfg.elements.Length; index++ )
		{
			GameObject element = cfg.elements[index];
			if( element == null )
				continue;
			if( keepElements != null && index < cfg.screenElements.Length && keepElements.Contains( cfg.screenElements[index] ) )
				continue;
			
			NGUITools.SetActive( element, false );
			GameObject.Destroy(element);
		}
	}
	
	//eg. GamePlayPause - GamePlay
	public void CloseScreen( UIObjects.UIScreen screen, bool hideNavigationBar=false, List<UIScreen> keepElements = null )
	{
		UIObjects.UIScreen navigationBarScreen = GetBelongedNavigationBarScreen(screen);
		if( navigationBarScreen != UIObjects.UIScreen.None )
		{
			// Only a screen that belongs to a bar can hide it. For any other screen
			// hideNavigationBar has no effect, and both branches just remove the screen.
			if( hideNavigationBar )
				HideNavigationBar();
			
			//此时screen为当前navigationBar的一个子页面，需要将该页面移除
			RemoveScreen(screen, keepElements);
		}
		else
		{
			//此时screen为未知页面，将该页面移除
			RemoveScreen(screen,keepElements);
		}
	}
	
	public void CloseCurrentScreen( bool hideNavigationBar=false, List<UIScreen> keepElements = null )
	{
		UIObjects.UIScreen currentScreen = GetCurrentScreen();
		CloseScreen( currentScreen, hideNavigationBar, keepElements);
	}
	
	public void CloseScreens( int nums, bool hideNavigationBar=false )
	{
		// Each pass closes whatever is on top at that moment.
		for(int i=0; i<nums; i++)
		{
			CloseCurrentScreen( hideNavigationBar );
		}
	}
	
	public void CloseAllScreens( bool hideNavigationBar = false )
	{
		// Count is read once, so exactly as many passes run as there were screens at the call.
		CloseScreens( Count, hideNavigationBar );
	}

	public void SwitchScreen( UIObjects.UIScreen screen, bool hideNavigationBar = false )
	{
		// None is ignored without firing any event.
		if( screen == UIObjects.UIScreen.None )
			return ;
		
		UIObjects.UIScreen current = GetCurrentScreen();
		if( onBeforeScreenChanged != null )
		{
			// Listeners see the old top before anything changes. OnScreenChanged later reports the
			// real new top, which differs from screen when screen opened a navigation bar instead
			// of being pushed.
			onBeforeScreenChanged( current, screen );
		}
		
		m_previousScreen = current;
		CloseCurrentScreen( hideNavigationBar );
		PopUpScreen( screen, true );
		
		UIObjects.UIScreen newScreen =GetCurrentScreen();
		CLog.Log( string.Format("Switch Screen: from {0} to {1}", current, newScreen ) );
		
		
		if( TUIScreenMgr.OnScreenChanged != null )
			TUIScreenMgr.OnScreenChanged( current, newScreen );
	}
	
	public int FindScreenIndex( UIObjects.UIScreen screen )
	{
		int index = -1;
		// Scans from the top down, so the highest copy is found; the result is -1 when the screen
		// is absent.
		for( int i=this.Count-1; i>=0; i-- )
		{
			
			if( m_screenList[i] == screen )
			{
				index = i;
				break;
			}
		}

		return index;
	}
	
	//判断screen是否为最顶层界面
	public bool IsScreenAtTop( UIObjects.UIScreen screen )
	{
		int index = FindScreenIndex(screen);
		// On an empty stack -1 equals Count - 1, so any screen reads as being at the top.
		if( index == this.Count -1 )
			return true;
		else
			return false;
	}
	
	public void Clear()
	{
		// Resets only the list and the current reference; no elements are hidden.
		this.m_screenList.Clear();
		this.m_curTScreen = null;
	}

	private void SetCurTScreen()
	{
		UIObjects.UIScreenCfg screenCfg = GetCurrentScreenCfg();
		// With no config the current screen is cleared. A config without a main element keeps the
		// previous m_curTScreen and debug value.
		if( screenCfg == null )
		{
			this.m_curTScreen = null;
			debugCurScreen = UIObjects.UIScreen.None;
			return;
		}
		
		GameObject mainElement = screenCfg.mainElement;
		if( mainElement == null )
			return ;
		
		TUIScreen tScreen = mainElement.GetComponent<TUIScreen>();
		// A TUIScreen is attached on first use so that each top screen carries focus handling.
		if( tScreen == null )
			tScreen = mainElement.AddComponent<TUIScreen>();
		tScreen.AutoSetFocusMgr();
		
		m_curTScreen = tScreen;
		debugCurScreen = screenCfg.screen;
		
		if( supportAutoDepth )
			AutoSetDepthOfUIPanel(screenCfg.elements);
	}
	
	private void AutoSetDepthOfUIPanel(GameObject[] elements)
	{
		if( Count <= 0 )
			return ;
		
		if( elements != null && elements.Length > 0 )
		{
			// Depth rises by AUTO_DT_DEPTH per stack level. With three screens the top screen's
			// panels get (3 - 1) * 50 = 100, so they sit above the earlier screens at 0 and 50.
			int depth = (Count-1) * AUTO_DT_DEPTH;
			for( int index=0; index<elements.Length; index++ )
			{
				UIPanel panel = elements[index].GetComponent<UIPanel>();
				if( panel == null )
					continue;
				panel.depth = depth;
			}
		}
	}
	
	public void SetCurrentFocusedItem( TUIFocusable item )
	{
		if( m_curTScreen != null )
			m_curTScreen.SetCurrentFocusedItem(item);
	}
	
	public TUIFocusable GetCurrentFocusedItem()
	{
		if( m_curTScreen != null )
			return m_curTScreen.GetCurrentFocusedItem();
		return null;
	}
	
	public TUIFocusMgr CurrentFocusMgr
	{
		get{
			if( m_curTScreen != null )
				return m_curTScreen.focusMgr;
			return null;
		}
	}
	
	public UINavigableScreen CurrentNaviMgr
	{
		get{
			if( m_curTScreen != null )
				return m_curTScreen.naviMgr;
			return null;
		}
	}
	
	public int CountOfShownScreens()
	{
		int count = 0;
		foreach( UIObjects.UIScreen screen in m_screenList )
		{
			// Only stack entries whose main element is active count, so screens hidden by
			// AddScreen with showPrev false are left out.
			if( IsScreenShown(screen) )
				count++;
		}
		return count;
	}
	
	public bool IsScreenShown( UIObjects.UIScreen screen )
	{
		UIObjects.UIScreenCfg screenCfg = FindScreenCfg(screen,false);
		if( screenCfg == null )
			return false;

		GameObject mainElement = screenCfg.mainElement;
		if( mainElement == null )
			return false;

		return mainElement.activeSelf;
	}
	
	private bool CheckValid( UIScreenCfg screenCfg )
	{
		if( screenCfg == null )
			return false;

		if( screenCfg.mainElement == null )
			return false;

		return true;
	}

	private void ShowNavigationBar( UIObjects.UIScreen navigaionBarScreen, UIObjects.UIScreen screen )
	{
		// Loads the bar when needed. A missing config or main element leaves the current bar
		// unchanged.
		UIScreenCfg cfg = FindScreenCfg(navigaionBarScreen,true);
		if( !CheckValid(cfg) )
			return ;
		
		SetCurNavigaionBarScreen(navigaionBarScreen);
		// The item screen is handed over through the static NavigationBar.m_initScreen before the
		// bar's elements are activated.
		NavigationBar.m_initScreen = screen;
		
		DisplayScreen( cfg, true );
		if( OnShowNavigationBar != null )
			OnShowNavigationBar();
	}

	private void HideNavigationBar()
	{
		// The current bar resets to None even when its config is invalid. OnHideNavigationBar
		// fires only after elements were actually hidden.
		UIScreenCfg cfg = FindScreenCfg(m_curNavigaionBarScreen,false);
		if( !CheckValid(cfg) )
		{
			SetCurNavigaionBarScreen(UIObjects.UIScreen.None);
			return ;
		}
		
		DisplayScreen( cfg, false );
		SetCurNavigaionBarScreen(UIObjects.UIScreen.None);
		if( OnHideNavigationBar != null )
			OnHideNavigationBar();
	}
	
	private void SetCurNavigaionBarScreen( UIObjects.UIScreen navigationBarScreen )
	{
		this.m_curNavigaionBarScreen = navigationBarScreen;
		foreach( NavigationCfg cfg in this.navigationCfgs )
		{
			if( cfg.screen == m_curNavigaionBarScreen )
			{
			}
		}
		debugCurNavigaionBarScreen = m_curNavigaionBarScreen;
	}	
	
	public UIObjects.UIScreen GetNavigationBarCurItemScreen( UIObjects.UIScreen navigationBarScreen )
	{
		NavigationBar navigationBar = GetNavigationBarComponent(navigationBarScreen);
		// Returns None when the bar has no config, main element or NavigationBar component.
		if( navigationBar == null )
			return UIObjects.UIScreen.None;
		
		return navigationBar.m_uiMenuMgr.GetCurScreen();
	}
	
	public UIObjects.UIScreen CurrentNavigationBarScreen{
		get{
			return this.m_curNavigaionBarScreen;	
		}
	}
	
	public bool IsNavigationBarShow( UIObjects.UIScreen navigationBarScreen )
	{
		UIScreenCfg cfg = FindScreenCfg( navigationBarScreen, false );
		if( !CheckValid(cfg) )
			return false;
		// Uses activeInHierarchy, so a bar under an inactive parent reads as hidden.
		return cfg.mainElement.activeInHierarchy;
	}
	
	public NavigationBar GetNavigationBarComponent( UIObjects.UIScreen navigationBarScreen )
	{
		UIScreenCfg cfg = FindScreenCfg( navigationBarScreen, false );
		if( !CheckValid(cfg) )
			return null;
		
		NavigationBar navigationBar = cfg.mainElement.GetComponent< NavigationBar >();
		return navigationBar;
	}
	
	public void ClickNavigationBarItem( UIObjects.UIScreen screen )
	{
		NavigationBar navigationBar = GetNavigationBarComponent( this.m_curNavigaionBarScreen );
		if( navigationBar == null )
			return ;
			
		navigationBar.ClickItem(screen);
	}
	
	public TUIScreen GetNavigationBarTUIScreenComponent( UIObjects.UIScreen navigationBarScreen )
	{
		UIScreenCfg cfg = FindScreenCfg( navigationBarScreen, false );
		if( !CheckValid(cfg) )
			return null;
		
		TUIScreen tScreen = cfg.mainElement.GetComponent<TUIScreen>();
		return tScreen;
	}
	
	
	public bool IsNavigationBarItemScreen( UIObjects.UIScreen navigationBarScreen, UIObjects.UIScreen screen )
	{
		foreach( NavigationCfg cfg in this.navigationCfgs)
		{
			if( cfg.screen == navigationBarScreen )
			{
				if( cfg.ContainsItemScreen(screen) )
					return true;
			}
		}
		return false;
	}
	
	private UIObjects.UIScreen GetBelongedNavigationBarScreen( UIObjects.UIScreen screen )
	{
		foreach( NavigationCfg cfg in this.navigationCfgs )
		{
			// Returns the first bar that lists the screen, or None when no NavigationCfg contains
			// it.
			if( cfg.ContainsItemScreen(screen) )
			{
				return cfg.screen;
			}
		}
		return UIObjects.UIScreen.None;
	}
	
	public GameObject[] GetElements( UIObjects.UIScreen screen )
	{
		// Loads the screen when needed, so its elements can be positioned before it is shown.
		UIScreenCfg screenCfg = FindScreenCfg(screen,true);
		if( screenCfg == null )
			return null;
		return screenCfg.elements;
	}
	
	public void LocateElements( UIObjects.UIScreen screen, Vector3 position )
	{
		GameObject[] elements = GetElements(screen);
		if( elements == null )
			return ;
		
		foreach( GameObject element in elements )
		{
			if( element != null )
				element.transform.localPosition = position;
		}		
	}	
	
	public bool IsSupportTouchKeyPatch()
	{
		if( !this.supportTouchKeyPatch )
			return false;

		return true;
	}
	
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("TUIScreenMgr.screenList: ");
		sb.AppendLine();
		sb.Append( "count=" + Count );
		sb.AppendLine();
		
		for( int index=0; index<Count; index++ )
		{
			// Each line has the form "screen[0]=Root", from the bottom of the stack upward.
			sb.Append( string.Format( "screen[{0}]={1}", index, m_screenList[index] ) );
			sb.AppendLine();
		}
		
		return sb.ToString();
	}
	
	public static void EnableOperation()
	{
		// Repeated calls do nothing, so each Disable and Enable pair changes state once.
		if( m_isOperationEnabled )
			return ;

		TouchFilterMgr.Instance.Disable();
		ControllerMgr.CloseKeyFilter();
		UIButtonImprove.GlobalDisabled = false;
		m_isOperationEnabled = true;
	}
	
	public static void DisableOperation()
	{
		if( !m_isOperationEnabled )
			return ;

		// Turns on the touch filter colliders, blocks all keys and disables buttons globally.
		// TouchFilterMgr.Instance must already be set.
		TouchFilterMgr.Instance.Enable();
		ControllerMgr.SetKeyFilterExcludeAll();
		UIButtonImprove.GlobalDisabled = true;
		m_isOperationEnabled = false;
	}
	
	public bool IsContainScreen( List<UIObjects.UIScreen> screens )
	{
		if( m_screenList == null || m_screenList.Count == 0 )
			return false;
		
		foreach( UIObjects.UIScreen screen in screens )
		{
			// Returns true as soon as any one of the given screens is in the stack.
			if( !m_screenList.Contains(screen) )
				continue;
			else
				return true;
		}
		return false;
	}
	
	public static void ReturnToMainMenu()
	{
	    if (Instance != null)
		{
	        // Closing everything first leaves an empty stack, so SwitchScreen pushes Main with
	        // nothing to close.
	        Instance.CloseAllScreens(true);
	        Instance.SwitchScreen(UIObjects.UIScreen.Main);
		}
	}
	
	public bool PresseAndroidBack()
	{
		// With at most one shown screen, the method returns false and leaves the press to the
		// caller. Otherwise the top main element receives OnAndroidBackPressed and the method
		// returns true.
		if( CountOfShownScreens() <= 1 )
			return false;
		
		UIScreenCfg cfg = GetCurrentScreenCfg();
		if( cfg != null && cfg.mainElement != null )
		{
			cfg.mainElement.SendMessage("OnAndroidBackPressed");
		}
		return true;
	}
}
