/*
 * Builds the hero list panel: one reused row per hero from HeroMgr, the monster row, and a
 * prestige entry that appears once the monster reaches a configured level. Awake publishes the
 * instance, and Start does the first build and a delayed grid reposition. After that, each
 * OnEnable rebuilds the panel.
 */
using UnityEngine;

public class ModelHeros : MonoBehaviour
{
    public GameObject heroItem;
    public GameObject heroRoot;
    public GameObject prestageWindow;
    public MonsterItem monsterItem;
    public GameObject prestigeObj;
    public UIScrollBar scrollBar;
    const string ITEM_HERO_NAME = "HeroItem_";
    private static ModelHeros m_instance;
    private bool start = true;
    private int heroId = -1;
    public int HeroID { set { heroId = value; } }

    public static ModelHeros Instance { get { return m_instance; } }
    public void OnEnable()
    {
        // On first activation OnEnable runs before Start, so the start flag skips the build here
        // until Start has done it once.
        if (!start)
            InitUI();
        scrollBar.value = 0;
        MonsterLevelUp.onMonsterLevelUp += OnMonsterLevelUp;
    }

    public void OnDisable()
    {
        MonsterLevelUp.onMonsterLevelUp -= OnMonsterLevelUp;
    }

    // Use this for initialization
    public void Awake()
    {
        m_instance = this;
    }
    // Use this for initialization
    public void Start()
    {
        start = false;
        InitUI();
        // Repositions the grid and refreshes the scroll bar a short delay after the first build.
        Invoke("Reposition", 0.015f );
    }

    void InitUI()
    {
        CreatHeros();
        SetMonsterInfo();
    }

    void SetMonsterInfo()
    {
        monsterItem.Init(PlayerDataMgr.Instance.PlayerMonster);
        SetPrestigeObjActive(PlayerDataMgr.Instance.monsterLevel);
    }

    void CreatHeros()
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;

        for (int i = 0; i < mgr.Count; i++)
        {
            var hero = mgr.GetByIndex(i);
            CreatHeroItem(i, hero);
        }
    }

    void Reposition()
    {
        heroRoot.GetComponent<UIGrid>().repositionNow = true;
        scrollBar.ForceUpdate();
    }


    HeroItem CreatHeroItem(int index, Hero hero)
    {
        // Rows are reused by name (index 3 becomes "HeroItem_03"), so a rebuild re-initialises
        // existing rows instead of adding duplicates.
        string name = ITEM_HERO_NAME + index.ToString("00");
        Transform child = heroRoot.transform.FindChild(name);
        GameObject itemObj = null;
        if (child != null)
        {
            itemObj = child.gameObject;
        }
        else
        {
            itemObj = NGUITools.AddChild(heroRoot, heroItem);
            itemObj.name = name;
        }
        // The row is activated before InitUI, which hides it again when the hero has not appeared.
        NGUITools.SetActive(itemObj, true);
        if (itemObj == null)
            return null;
        HeroItem item = itemObj.GetComponent<HeroItem>();

        item.InitUI(hero);
        
        return item;
    }

    public void OnMonsterLevelUp(int level, double soft)
    {
        SetPrestigeObjActive(level);
    }

    public void SetPrestigeObjActive(int level)
    {
        // With PrestigeLevel at 10, levels 10 and above show the prestige entry. The grid and
        // scroll bar are reset only when that visibility actually changes.
        bool tragetActive = level >= ChaosModule.commonParamCfg.GetInt("PrestigeLevel");
        if (prestigeObj != null && prestigeObj.activeSelf != tragetActive)
        {
            NGUITools.SetActive(prestigeObj, tragetActive);
            scrollBar.value = 0;
            heroRoot.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    public void ClickPrestige()
    {
        // Clicks are ignored while an evolve is in progress.
        if (EvolveStageMgr.isEvolveing)
        {
            return;
        }
        NGUITools.SetActive(prestageWindow, true);
    }
}
