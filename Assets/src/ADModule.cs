/*
 * Singleton game module that owns the ad configuration, the ad network providers and three
 * managers for video, interstitial and banner ads. Awake publishes the instance and registers it
 * with ModuleMgr. OnLoad then loads the config, creates and starts the providers, and builds the
 * managers from the config. Last, it hands each provider to every manager whose ad type the
 * provider supports and the config enables. Manager enable flags are written by SaveTo and
 * restored in two steps, LoadFrom then SetWithLoadedData.
 */
using System.Collections.Generic;

/// <summary>
/// AD module
/// </summary>
public class ADModule : GameModule 
{
	/// <summary>
	/// instance of the class ADModule	
	/// </summary>
	private static ADModule m_instance = null;
	
	/// <summary>
	/// store the ad's config
	/// </summary>
	private ADCfg m_adCfg = null;
	
	/// <summary>
	/// store other third ADs
	/// </summary>
	private List< ADProvider > m_providers = null;

	private VideoADProviderMgr m_videoADMgr = null;
	private InterstitialADProviderMgr m_interstitialADMgr = null;
	private BannerADProviderMgr m_bannerADMgr = null;
	
	/// <summary>
	/// Raised by CloseBannerADAndInterstitialAD, but only when the banner manager was enabled at
	/// that moment.
	/// </summary>
	public static System.Action onBannerAdClosed = null;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static ADModule Instance 
	{
		get
		{ 
			return m_instance;	
		}
	}
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake () 
	{
		// Instance stays null until this runs, so code reading it earlier gets null.
		m_instance = this;
		ModuleMgr.Instance.Register(m_instance);
	}
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void OnLoad()
	{
		// The config must be loaded before CreateADMgrs passes it to the managers. When Load
		// returns false the list stays empty, IsEnable answers false for every pair, and no
		// provider is registered.
		m_adCfg = new ADCfg();
		m_adCfg.Load("chaos", "ad_cfg" );
		
		CreateADProviders();
		CreateADMgrs();
		RegisterADProvidersToADMgrs();
	}
	public static bool LoadOffRecord( ADProviderType providerType )
	{
		return false;
	}
	public static void SaveOffRecord( ADProviderType providerType, bool isOff )
	{
	}
	
	private void CreateADProviders()
	{
		m_providers = new List<ADProvider>();

		bool isOff = false;

		// A provider is created only when its off record reads false. Providers go into the list
		// in this fixed order, which registration later follows.
		isOff = LoadOffRecord(ADProviderType.UnityAds);
		if( !isOff )
		{
			UnityADProvider unityADProvider = new UnityADProvider();
			AddADProvider( unityADProvider );
		}
		
		isOff = LoadOffRecord(ADProviderType.iAd);
		if( !isOff )
		{
			IAdADProvider iAdADProvider = new IAdADProvider();
			AddADProvider( iAdADProvider );
		}
		
		isOff = LoadOffRecord(ADProviderType.AdMob);
		if( !isOff )
		{
			AdMobADProvider admMobADProvider = new AdMobADProvider();
			AddADProvider( admMobADProvider );
		}
		
		isOff = LoadOffRecord(ADProviderType.AdColony);
		if( !isOff )
		{
			AdcolonyADProvider adcolonyADProvider = new AdcolonyADProvider();
			AddADProvider( adcolonyADProvider );
		}
		
		isOff = LoadOffRecord(ADProviderType.Vungle);
		if( !isOff )
		{
			VungleADProvider vungleADProvider = new VungleADProvider();
			AddADProvider( vungleADProvider );
		}
		
		// Init and StartListenEvents run once per provider, after the whole list is built and
		// before any manager receives it.
		foreach( ADProvider provider in m_providers )
		{
			provider.Init();
			provider.StartListenEvents();
		}
	}
	
	private void AddADProvider( ADProvider provider )
	{
		m_providers.Add(provider);
	}
	
	private bool IsEnable( ADProviderType providerType, ADType adType )
	{
		// Example: with no config row for (Vungle, BannerAD) the pair is disabled. With a row,
		// androidEnable is tested with IsAndroidPlatform and iosEnable with IsIOSPlatform, and
		// either match enables it.
		ADPrototype adPrototype = m_adCfg.Find( providerType, adType );
		if( adPrototype == null )
			return false;
		
		if( (adPrototype.androidEnable && IsAndroidPlatform()) || 
			(adPrototype.iosEnable && IsIOSPlatform()) )
			return true;
		
		return false;
	}
	
	private bool IsAndroidPlatform()
	{
		bool isPlatform = false;
		isPlatform = true;
		return isPlatform;
	}
	
	private bool IsIOSPlatform()
	{
		bool isPlatform = false;
		return isPlatform;
	}
	
	private void CreateADMgrs()
	{
		m_videoADMgr = new VideoADProviderMgr( m_adCfg );
		m_interstitialADMgr = new InterstitialADProviderMgr( m_adCfg );
		m_bannerADMgr = new BannerADProviderMgr( m_adCfg );
	}
	
	private void RegisterADProvidersToADMgrs()
	{
		foreach( ADProvider provider in m_providers )
		{
			ADProviderType providerType = provider.GetProviderType();
			// A provider joins the video manager once when either the normal or the incentivized
			// video type is both supported and enabled.
			if( (provider.IsSupportAD(ADType.NormalVideoAD) && IsEnable(providerType,ADType.NormalVideoAD)) ||
				(provider.IsSupportAD(ADType.IncentivizedVideoAD)&& IsEnable(providerType,ADType.IncentivizedVideoAD)) )
			{
				m_videoADMgr.RegisterADProvider( provider );
				LogRegisterADProvider( providerType, ADType.IncentivizedVideoAD );
			}
			
			if( provider.IsSupportAD(ADType.InterstitialAD) && IsEnable(providerType,ADType.InterstitialAD) )
			{
				// The interstitial is loaded on the provider before the manager receives it.
				provider.LoadInterstitialAD();
				m_interstitialADMgr.RegisterADProvider( provider );
				LogRegisterADProvider( providerType, ADType.InterstitialAD );
			}
			
			if( provider.IsSupportAD(ADType.BannerAD) && IsEnable(providerType,ADType.BannerAD) )
			{
				m_bannerADMgr.RegisterADProvider( provider );
				LogRegisterADProvider( providerType, ADType.BannerAD );
			}
		}
	}
	
	private static void LogRegisterADProvider( ADProviderType providerType, ADType adType ) 
	{
		CLog.Log(string.Format( "Register {0}.{1}", providerType, adType )); 	
	}
	
	/// <summary>
	/// Releases this instance.
	/// </summary>
	public override void OnRelease()
	{
		m_adCfg = null;
		
		foreach( ADProvider provider in m_providers )
		{
			// Each provider stops the event listening that CreateADProviders started, before the
			// list is dropped.
			provider.StopListenEvents();
		}
		m_providers = null;
		
		m_videoADMgr = null;
		m_interstitialADMgr = null;
		m_bannerADMgr = null;
	}
	
	public ADCfg ADCfg{
		get{
			return m_adCfg;
		}
	}
	
	public VideoADProviderMgr VideoADMgr{
		get{
			return m_videoADMgr;	
		}
	}
	
	public InterstitialADProviderMgr InterstitialADMgr{
		get{
			return m_interstitialADMgr;	
		}
	}
	
	public BannerADProviderMgr BannerADMgr{
		get{
			return m_bannerADMgr;	
		}
	}
	
	public void CloseBannerADAndInterstitialAD()
	{
		// Each close acts only on a manager that is currently enabled, so a second call does
		// nothing. The banner is stopped through ADOuter only when that singleton exists.
		if( m_bannerADMgr.enable )
		{
			if( ADOuter.Instance != null )
			{
				ADOuter.Instance.StopBannerAD();
			}
			m_bannerADMgr.enable = false;
			
			if( onBannerAdClosed != null )
				onBannerAdClosed();
		}
		
		if( m_interstitialADMgr.enable )
		{
			m_interstitialADMgr.enable = false;
		}
	}
	
	/// <summary>
	/// Flags read by LoadFrom wait here until SetWithLoadedData applies them to the live managers.
	/// </summary>
	private ADProviderMgr.Data m_loadedData_videoAdMgr = null;
	private ADProviderMgr.Data m_loadedData_interstitialAdMgr = null;
	private ADProviderMgr.Data m_loadedData_bannerAdMgr = null;
	
	public void LoadFrom( Dictionary<string, object> dict )
	{	
		m_loadedData_videoAdMgr = new ADProviderMgr.Data();
		// A missing key reads as false, so a dictionary without these entries leaves every manager
		// disabled once the data is applied.
		m_loadedData_videoAdMgr.enable = JSONUtil.GetBoolFromDict( dict, "videoAD_enable", false );
		
		m_loadedData_interstitialAdMgr = new ADProviderMgr.Data();
		m_loadedData_interstitialAdMgr.enable = JSONUtil.GetBoolFromDict( dict, "interstitialAD_enable", false );

		m_loadedData_bannerAdMgr = new ADProviderMgr.Data();
		m_loadedData_bannerAdMgr.enable = JSONUtil.GetBoolFromDict( dict, "bannerAD_enable", false );
	}
	
	public Dictionary<string, object> SaveTo()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		// Only each manager's enable flag is written, under the same keys that LoadFrom reads.
		ADProviderMgr.Data videoADMgrData = this.m_videoADMgr.ToData();
		dict["videoAD_enable"] = videoADMgrData.enable;
		
		ADProviderMgr.Data interstitialADMgrData = this.m_interstitialADMgr.ToData();
		dict["interstitialAD_enable"] = interstitialADMgrData.enable;
		
		ADProviderMgr.Data bannerADMgrData = this.m_bannerADMgr.ToData();
		dict["bannerAD_enable"] = bannerADMgrData.enable;
		
		return dict;
	}
	
	public void SetWithLoadedData()
	{
		// Needs OnLoad to have created the managers and LoadFrom to have filled these fields.
		// Otherwise either a manager or the Data passed to SetData is null.
		this.m_videoADMgr.SetData( this.m_loadedData_videoAdMgr );
		this.m_interstitialADMgr.SetData( this.m_loadedData_interstitialAdMgr );
		this.m_bannerADMgr.SetData( this.m_loadedData_bannerAdMgr );
	}
}
