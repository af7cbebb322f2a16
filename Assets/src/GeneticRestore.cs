/*
 * Revive panel for a dead hero; it counts down to the revive time each frame and keeps the current
 * crystal price in cost, which ButtonHeroLevelUp charges on click.
 */
using UnityEngine;

public class GeneticRestore : MonoBehaviour
{
    [SerializeField] public UILabel timeRevive;
    [SerializeField] public UILabel reviveCrystal;
    private int targetTime;
	public Hero mhero;
	public int cost;
    public void Init(Hero hero)
    {
		mhero = hero;
        targetTime = hero.TimeToRevive;
		Update();
    }

    void Update()
    {
		if (mhero.IsAlive())
		{
			return;
		}
        // At the revive time the hero is revived for free; cost keeps its last computed value.
        if (targetTime < TimeUtil.CurrentTimestamp)
		{
			reviveCrystal.text = "0";
			mhero.Revive();
			return;
		}
		int countdownSeconds = targetTime - TimeUtil.CurrentTimestamp;
		int[] ss = TimeUtil.ConvertTimeToHMS(countdownSeconds);
		timeRevive.text = ss[0].ToString("00") + ":" + ss[1].ToString("00") + ":" + ss[2].ToString("00");

		// Undiscounted here, unlike the price shown in the knocked-out dialog.
		cost = Formular.CalculateHeroReviveCost(countdownSeconds);
		reviveCrystal.text = cost.ToString();
	}
}
