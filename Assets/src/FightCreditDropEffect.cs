/*
 * Spawns physical currency drops around the current enemy. StartFightDrop works out how many items
 * to make and what each is worth, trims the list of live drops to stay under the limit, and then
 * DropPreCredit creates each item with a random offset, rotation and launch force, which it hands
 * to the item's FightDropSoft. objList holds the spawned drops, oldest first. When a new batch
 * would go over creditLimitCount, the oldest drops are forced to fly to their target early.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
public class FightCreditDropEffect : MonoBehaviour
{


    public GameObject dropSoftObj;
	public GameObject dropChpsObj;
    public Vector2 xrandomRange;

    public Vector2 absxrandomRange;

    public Vector2 yrandomRange;

    public Vector2 zrandomRange;

    public Vector2 baszrandomRange;

    //场景中最多存在的掉落物个数
    public int creditLimitCount = 100;
    //保留所有生成的攻击球，辅助超出限制数量时强制先生成的提前抵达攻击者
    public List<FightDropSoft> objList = new List<FightDropSoft>();
    /// <summary>
    /// Item count for the TapGoldSpecial drop reason; Start reads it from config.
    /// </summary>
    int m_tapSpecialSoftCount=1;
    void Start(){
        m_tapSpecialSoftCount=ChaosModule.commonParamCfg.GetInt("SpecialTapCreditsCount");
    }
    public void StartFightDrop(double dropSoft, FightMgr.DropReason dropReason, DroneDropType dropType)
    {
        PlaySound.PlaySFX_CreditDrop();
        Vector3 targetPosition = FightStageModule.Instance.CurrentEnemyPosition;
        AniformType aniform = FightMgr.Instance.enemy.aniformType;

        // Drop types other than soft currency and DNA leave cutCount at 0, and DropPreCredit then
        // finds no prefab for them and spawns nothing.
        int cutCount = 0;
        switch (dropType) {
        case DroneDropType.SoftCurrency:
			int count = dropReason==FightMgr.DropReason.TapGoldSpecial?m_tapSpecialSoftCount:HeroDropModel.Instance.GetDropSoftCount(aniform);
            cutCount = count;
            break;
        case DroneDropType.DNA:
            cutCount = 1;
            break;
        }
        double valuePerItem = dropSoft / cutCount;
        // Each item is worth at least 1. For example, 10 credits over 4 items gives 2.5 each,
        // while 3 credits over 5 items gives 1 each, so 5 is paid in total.
        valuePerItem = valuePerItem < 1 ? 1 : valuePerItem;
        // Items are placed relative to this transform, so moving it first centres the batch 1.5
        // units above the enemy.
        transform.position = targetPosition + Vector3.up * 1.5f;
        // Trimming runs before spawning so that the limit counts the batch about to be added.
        LimitCreditCount(cutCount);
        DropPreCredit(valuePerItem, cutCount, dropType);
	
    }




    public void DropPreCredit(double creditNumber, int creditCount, DroneDropType dropType)
    {
        GameObject toDropObj = null;
        if (dropType == DroneDropType.DNA)
        {
            toDropObj = dropChpsObj;
        }
		if (dropType == DroneDropType.SoftCurrency) {
			toDropObj=dropSoftObj;
		}
        if (toDropObj == null) return;

        for (int i = 0; i < creditCount; i++)
        {
            GameObject dropObj = NGUITools.AddChild(gameObject, toDropObj);
            Transform dropTransform = dropObj.transform;
            float xrandom = UnityEngine.Random.Range(-0.3f, 0.3f);
            float zrandom = UnityEngine.Random.Range(-0.3f, 0.3f);
            float yrandom = UnityEngine.Random.Range(-0.3f, 0.3f);
            float rotaion = UnityEngine.Random.Range(-180.0f, 180.0f);
            dropTransform.localPosition = new Vector3(xrandom, yrandom, zrandom);

            dropTransform.localScale = Vector3.one * 5;
            Quaternion rot = dropTransform.localRotation;
            rot.eulerAngles = new Vector3(rotaion, rotaion, rotaion);
            dropTransform.localRotation = rot;

            FightDropSoft dropSoft = dropObj.GetComponent<FightDropSoft>();
            dropSoft.economicData = creditNumber;
            dropSoft.dropType = dropType;
            dropSoft.from = DropFrom.Aniform;
            NGUITools.SetActive(dropObj, true);

            // About one throw in three (a first z draw from -1 to 0) uses the x/z ranges, and the
            // rest use the abs/bas ranges. Only the sign of that first draw is used; z is then
            // drawn again.
            float ran_x = 0;
            float ran_y = UnityEngine.Random.Range(yrandomRange.x, yrandomRange.y);
            float ran_z = UnityEngine.Random.Range(-1f, 2f);
            if (ran_z <= 0)
            {
                ran_x = UnityEngine.Random.Range(xrandomRange.x, xrandomRange.y);
                ran_z = UnityEngine.Random.Range(zrandomRange.x, zrandomRange.y);
            }
            else
            {
                ran_x = UnityEngine.Random.Range(absxrandomRange.x, absxrandomRange.y);
                ran_z = UnityEngine.Random.Range(baszrandomRange.x, baszrandomRange.y);
            }
            Vector3 force = new Vector3(ran_x, ran_y, ran_z);

            Rigidbody rigit = dropObj.GetComponent<Rigidbody>();
            rigit.useGravity = true;


            // The force is only stored here; FightDropSoft applies it in its own Start.
            dropSoft.force = force;

            objList.Add(dropSoft);
        }
    }

    /// <summary>
    /// First removes destroyed entries, working back to front so the indices stay valid. It then
    /// forces the oldest drops to complete until the total fits. For example, with a limit of 100,
    /// 98 live entries and none destroyed, adding 5 gives 103, so the three oldest are completed
    /// and removed.
    /// </summary>
    public void LimitCreditCount(int addedCount)
    {
        int currentCount = objList.Count;
        int afterCount=currentCount+addedCount;
        for(int i=currentCount-1;i>=0;i--)
        {
            if(objList[i]==null)
            {
                objList.RemoveAt(i);
            }
        }
        if(afterCount>creditLimitCount)
        {
            for(int i=creditLimitCount;i<afterCount;i++)
            {
                // Stops early if the list empties before enough drops have been removed.
                if(objList.Count<=0){
                    return;
                }
                if(objList[0]!=null){
                    objList[0].ForceComplete();
                }
                objList.RemoveAt(0);
            }
        }
    }
}
