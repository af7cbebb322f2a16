/*
 * Lazily creates the singleton on first Instance access and builds the drop config through
 * HeroDropCfg.Init. GetDropSoftCount repeats that setup if the config is still null, and because
 * Init returns the existing instance, repeated setup reuses one config.
 */
using CYRERIO;

public class HeroDropModel
{
    private static HeroDropCfg dropCfg;  //不同英雄的金钱掉落配置表

    private static HeroDropModel m_instance = null;

    public static HeroDropModel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HeroDropModel();
                OnStart();
            }

            return m_instance;
        }
    }


    public static void OnStart()
    {
        dropCfg = HeroDropCfg.Init();  //初始化不同英雄的金钱掉落配置表
    }

    public int GetDropSoftCount(AniformType type)
    {
        if (dropCfg == null) OnStart();
        return dropCfg.GetDropSoftCountByHeroType(type);
    }
}
