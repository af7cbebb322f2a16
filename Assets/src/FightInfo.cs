/*
 * Acts as the fight screen's hub, reachable through the static Instance set in Awake. It
 * subscribes to economy, drop, DPS and FightMgr events and fills the currency, DPS and enemy
 * displays once at start. It also spawns floating damage numbers. New enemies are forwarded to
 * FightHpController, and stage switch and cover effects to their own components.
 */
using UnityEngine;

public class FightInfo : MonoBehaviour {

	public UILabel softCurrency;
	public UILabel labelTotalDPS;
	public UILabel opponentDamageFont;
	public UILabel opponentCritDamageFont;
	public GameObject opponentDamageFontRoot;
	public FightSpecialController specialController;
	public FightHpController hpController;
    public UIFightArena fightArena;
    public EnemyTypeEffect enemyTypeEffect;
    public CreditsDropHUD creditHUD;
    public BlackCoverEffect blackCoverEffect;

    /// <summary>
    /// Set in Awake, so Instance is available to other components' Start methods; each new instance
    /// replaces it.
    /// </summary>
    private static FightInfo mInstance;
	public static FightInfo Instance { get { return mInstance; } }

    void Awake()
    {
        mInstance = this;
    }

	// Use this for initialization
	void Start ()
    {
        FightDropSoft.onDropItemCollection += OnDropItemCollection;
        GameEconomic.onEconomicUpdate += OnSuftCurrencyChanged;
        FightMgr.OnEnemyChanged += OnEnemyChanged;
        FightMgr.OnEnemyTapDamaged += OnEnemyTapDamaged;
        FightMgr.OnEnterFinishMove += OnEnterFinishMove;
        DPSCalculator.OnTotalDpsChanged += OnTotalDpsChanged;

		// Events only report changes, so the currency, DPS and current enemy are shown once here
		// after subscribing. This needs FightMgr.Instance to exist.
		softCurrency.text = GameEconomic.ModifySoftCurrency();
		OnTotalDpsChanged(FightMgr.Instance.player.PassiveDamagePerSecond);
		OnEnemyChanged(FightMgr.Instance.fightStage.CurrentEnemy.monsterType);
	}

	void OnDestroy()
	{
		FightDropSoft.onDropItemCollection -= OnDropItemCollection;
		GameEconomic.onEconomicUpdate -= OnSuftCurrencyChanged;
		FightMgr.OnEnemyChanged -= OnEnemyChanged;
		FightMgr.OnEnemyTapDamaged -= OnEnemyTapDamaged;
        FightMgr.OnEnterFinishMove -= OnEnterFinishMove;
        DPSCalculator.OnTotalDpsChanged -= OnTotalDpsChanged;
	}

    public void OnEnemyTapDamaged(double d, bool isCritical, bool isSpecial)
    {
        // The chosen label is a template: its text is set, then a copy is added under
        // opponentDamageFontRoot, so each hit gets its own floating number.
        UILabel font = isCritical || isSpecial ? opponentCritDamageFont : opponentDamageFont;
        font.text = GameParse.UnitStringFromAbsDouble(d);
        GameObject o = NGUITools.AddChild(opponentDamageFontRoot, font.gameObject);
        Transform trans = o.transform;

        //isSpecial means the damage font come from bossblow boss, which will set the font's local potion to be vector3.zero
        if (isSpecial)
            trans.localPosition = Vector3.zero;
        else
            trans.position = TouchNotifier.TouchPosion;

        NGUITools.SetActive(o, true);

        // The number rises by DamageNumberFontMovePosition over DamageNumberFontShowTime and fades
        // during the last 70% of that time. With a 1 s show time it stays opaque for 0.3 s and is
        // gone at 1 s, when OnTwenFinished destroys the copy.
        float moveTime = ChaosModule.commonParamCfg.GetFloat("DamageNumberFontShowTime");
        float shiftScale = ChaosModule.commonParamCfg.GetFloat("DamageNumberFontMovePosition");

        TweenPosition.Begin(o, moveTime, o.transform.localPosition + Vector3.up * shiftScale);
        TweenAlpha tween = TweenAlpha.Begin(o, moveTime * 0.7f, 0);
        tween.delay = moveTime * 0.3f;
        EventDelegate del = new EventDelegate(o.GetComponent<OnTwenFinished>(), "OnFinished");
        del.oneShot = true;
        tween.onFinished.Add(del);
        
    }

    /// <summary>
    /// Maps a touch's screen pixel position to UI coordinates centred on the screen, scaled by the
    /// root's activeHeight and kept 100 units inside each edge. On a 1280x720 screen with
    /// activeHeight 720 the scale is 1, so a touch at (1280, 720) becomes (640, 360) and is clamped
    /// to (540, 260). A null event gives the origin.
    /// </summary>
    public Vector3 GetDamageFontPosition(FingerDownEvent e)
    {
        if (e == null)
            return Vector3.zero;

        Rect r;
        r = new Rect();

        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float pixelSizeAdjustment = root != null ? (float)root.activeHeight / Screen.height * 0.5f : 0.5f;

        r.xMin = -Screen.width * pixelSizeAdjustment;
        r.yMin = -Screen.height * pixelSizeAdjustment;
        r.xMax = -r.xMin;
        r.yMax = -r.yMin;

        Vector2 pos = e.Position;

        float x = Screen.width / 2;
        float y = Screen.height / 2;

        float x_prop = r.width / Screen.width;
        float y_prop = r.height / Screen.height;

        float pos_x = (pos.x - x) * x_prop;
        float pos_y = (pos.y - y) * y_prop;

        pos_x = Mathf.Clamp(pos_x, r.xMin + 100, r.xMax - 100);
        pos_y = Mathf.Clamp(pos_y, r.yMin + 100, r.yMax - 100);

        Vector3 wordPos = new Vector3(pos_x, pos_y, 0);
        return wordPos;
    }

    public void OnTotalDpsChanged(double totalDps)
    {
		labelTotalDPS.text = GameParse.UnitStringFromDouble(totalDps);
    }

	public void OnEnemyChanged(AniformType type)
	{
		hpController.OnOpponentLoaded(type);
        enemyTypeEffect.StartEffect(type);
	}
	
	public void OnEnterFinishMove()
	{
	}

	public void OnSuftCurrencyChanged( EconomicType type, double from, double to )
	{
		// Only soft currency changes update the label.
		if (type != EconomicType.SoftCurrency)
			return;

		softCurrency.text =  GameParse.UnitStringFromDouble(to);
	}

    public void OnDropItemCollection(DroneDropType type, double creditCount, Vector3 wordPosition, DropFrom from)
    {
        // Hard currency drops show no credits HUD; every other drop type does.
        if (type == DroneDropType.HardCurrency)
        {
            return;
        }
        else
        {
            creditHUD.StartAppearHUD(wordPosition, creditCount);
        }
    }



    //Switch Stage effect
    public void SwitchStageEffect(ArenaPrototype prototype = null)
    {
        fightArena.StartSwitchStage(prototype, true);
    }

    public void StartSwitchStageEffect(ArenaPrototype prototype = null, System.Action callBack = null)
    {
        fightArena.StartSwitchStage(prototype, callBack);
    }

    public void CloseStageSwitchEffect()
    {
        fightArena.CloseStageSwitchEffect();
    }

    public void BlackCoverEffect(System.Action callBack)
    {
        // Without an assigned effect, the callback is never invoked.
        if (blackCoverEffect != null)
        {
            blackCoverEffect.StartEffect(callBack);
        }
    }
}
