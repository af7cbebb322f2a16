/*
 * Hosts the genetic modification screen: it shows total hero DPS and both currency balances, and
 * it owns the selected tab. Setting SelectedTab first pushes the tab's step into the hero
 * manager's LevelUpType and recalculates MonsterLevelUp. Only then does it raise
 * onTabSelectedChanged, so listeners read values that are already updated. While the screen is
 * enabled, balance labels refresh on currency events and the DPS label on total-DPS changes. Goods
 * status changes recalculate MonsterLevelUp for the current tab.
 */
using UnityEngine;

public class GeneticModifation : MonoBehaviour
{
    public delegate void onTabSelectedChangedHander(GeneticModifationTab from, GeneticModifationTab to);
    public static event onTabSelectedChangedHander onTabSelectedChanged;

	public UILabel totalDPS;
	public UILabel softCurrency;
	public UILabel hardCurrency;

	private GeneticModifationTab m_selectedTab;
	public GeneticModifationTab SelectedTab
	{
		get
		{
			return m_selectedTab;
		}
		set
		{
			// Reselecting the same tab does nothing, so no event fires.
			if (m_selectedTab == value)
				return;

			// A null tab skips the recalculation but is still stored and announced.
			if (value != null)
			{
				HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
				heroMgr.LevelUpType = value.step;

				MonsterLevelUp.Calcualte(value.step);
			}

			// The previous tab is captured before assignment so listeners can unfocus it.
			GeneticModifationTab from = m_selectedTab;
			m_selectedTab = value;

			if (onTabSelectedChanged != null)
			{
				onTabSelectedChanged(from, m_selectedTab);
			}
		}
	}

	private static GeneticModifation m_instance;
	public static GeneticModifation Instance
	{
		get
		{
			return m_instance;
		}
	}
	
	public void Awake()
	{
		m_instance = this;
	}

	void Start()
	{
		// Subscribed in Start and removed in OnDestroy, so goods changes are tracked even while
		// the screen is disabled.
		Goods.onGoodsUseStatusChanged += HandleonGoodsUseStatusChanged;
	}

	void OnDestroy()
	{
		Goods.onGoodsUseStatusChanged -= HandleonGoodsUseStatusChanged;
	}

	void HandleonGoodsUseStatusChanged()
	{
		MonsterLevelUp.Calcualte(m_selectedTab.step);
	}

	public void OnEnable()
	{
		GameEconomic.onEconomicUpdate += OnSoftCurrencyUpdate;
		Hero.onHeroTotalDPSChanged += OnHeroTotalDPSChanged;
		// Labels are refreshed on each enable because events raised while disabled were not
		// received.
		InitUI();
	}

	private void OnDisable()
	{
		OnDisbale();
	}

	public void OnDisbale()
	{
		GameEconomic.onEconomicUpdate -= OnSoftCurrencyUpdate;
		Hero.onHeroTotalDPSChanged -= OnHeroTotalDPSChanged;
	}

	public void InitUI()
	{
		softCurrency.text = GameEconomic.ModifySoftCurrency();
		hardCurrency.text = GameEconomic.ModifyHardCurrency();
		UpdateTotalDPS();
	}

	public void OnSoftCurrencyUpdate(EconomicType type, double oldValue, double economicCount)
	{
		if (type == EconomicType.SoftCurrency) 
		{
			softCurrency.text = GameEconomic.ModifySoftCurrency();
		}
		if (type == EconomicType.HardCurrency) 
		{
			hardCurrency.text = GameEconomic.ModifyHardCurrency();
		}
	}

	private void OnHeroTotalDPSChanged(double totalDPS)
	{
		UpdateTotalDPS();
	}

	private void UpdateTotalDPS()
	{
		double dps = HeroModule.Instance.GetHeroTotalDPS();
		string dpsStr = GameParse.UnitStringFromDouble(dps);
		// Produces the formatted DPS value, a space, an NGUI colour tag, then the localised DPS
		// word.
		totalDPS.text = string.Format("{0} [6065ab]", dpsStr) + Localization.Get("UIGeneticModification_DPS");
	}
}
