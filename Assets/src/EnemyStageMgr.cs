/*
 * Keeps the enemy models for a range of stages under fixed root transforms and toggles them as
 * fights switch enemies. Loading asks the stage config for opponent ids, fills enemyRoots in order
 * and records each id's model and root. The high-value target is loaded twice, into HVTRoot and
 * HVTRoot2, and only reloaded when the evolve level changes. Callers show an enemy with
 * ChangeEnemy, fetch its model with GetEnemyObj and hide it with Disappear; for the high-value
 * target, root selection alternates between its two roots and remembers which copy was handed out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyStageMgr : MonoBehaviour
{

	//0 for pos0, 1-5 for SuperBoss, 6-10 for normal enemies

	public Transform[]			enemyRoots;
	public List<AniformInfo>	enemyInfos;

	public Transform 			HVTRoot;
	public Transform 			HVTRoot2;

	//shadow
	public GameObject 			shadow;
	public Vector3 				shadowScale = Vector3.one;
	public Vector3 				shadowRotate = Vector3.one;
	public Vector3 				shadowPosition = Vector3.one;

	//runtime
	private Dictionary<string, Transform>	enemyDic;
	private Dictionary<string, GameObject> 	enemyObjs;
	public GameObject						enemyRootObj;
	/// <summary>
	/// Evolve level and id of the loaded high-value target; a null id means it has not been loaded
	/// yet.
	/// </summary>
	int 		m_HVTEvolveLevel;
	string 		m_HVTAniformId;
	GameObject 	m_HVTObj;
	GameObject 	m_HVTObj2;
	/// <summary>
	/// 1 or 2: which high-value target root GetHVTRoot last handed out, read by GetHVTObj.
	/// </summary>
	int 		m_HVTIndex;

	//load
	public void LoadEnemys(int startStage, int endStage, int evolveLevel)
	{
		Resources.UnloadUnusedAssets();
		//get aniformids from stageCfg
		HashSet<string> aniformIds = ChaosModule.stageCfg.GetOpponentIds(startStage, endStage, evolveLevel);

		//instantiate aniforms by aniformids to enemyRoots
		enemyDic = new Dictionary<string, Transform>();
		enemyObjs = new Dictionary<string, GameObject>();
		int index = 0;
		foreach (var opponentId in aniformIds)
		{
			// Indices 0 through 10 pass, so at most 11 enemies load; a twelfth id returns here and
			// the high-value target check below is skipped.
			if(index > 10)
			{
				CLog.LogError("enemy out of range");
				return;
			}

			Transform enemyRoot = enemyRoots[index];			
			AniformCfg.AniformPrototype cfg = ChaosModule.monstersCfg.GetMonsterCfg(opponentId);
			var enemy = LoadEnemy("MonsterModels/" + cfg.GetMonsterModelPath(), enemyRoot);
			// Dictionary.Add throws if two opponent ids resolve to the same monsterId.
			enemyObjs.Add(cfg.monsterId, enemy);
			enemyDic.Add(cfg.monsterId, enemyRoot);
			
			index++;
		}

		// The high-value target is loaded on first use and again only when evolveLevel differs
		// from the stored level.
		if (m_HVTAniformId == null || m_HVTEvolveLevel != evolveLevel) 
		{
			LoadHVT(evolveLevel);
		}
	}

	/// <summary>
	/// Same steps as LoadEnemys, spread over frames: it waits for the unload, then 0.1 s before the
	/// loop and after each enemy.
	/// </summary>
	public IEnumerator CoroutineLoadEnemys(int startStage, int endStage, int evolveLevel)
	{

		yield return Resources.UnloadUnusedAssets();

		//let main thread sleep for a while
		yield return new WaitForSeconds(0.1f);

		//get aniformids from stageCfg
		HashSet<string> opponentIds = ChaosModule.stageCfg.GetOpponentIds(startStage, endStage, evolveLevel);

		//instantiate aniforms by aniformids to enemyRoots
		enemyDic = new Dictionary<string, Transform>();
		enemyObjs = new Dictionary<string, GameObject>();
		int index = 0;
		foreach (var opponentId in opponentIds)
		{
			if(index > 10)
			{
				CLog.LogError("enemy out of range");
				yield break;
			}
			
			Transform enemyRoot = enemyRoots[index];			
			AniformCfg.AniformPrototype cfg = ChaosModule.monstersCfg.GetMonsterCfg(opponentId);
			var enemy = LoadEnemy("MonsterModels/" + cfg.GetMonsterModelPath(), enemyRoot);
			enemyObjs.Add(cfg.monsterId, enemy);
			enemyDic.Add(cfg.monsterId, enemyRoot);

			yield return new WaitForSeconds(0.1f);    //let main thread sleep for a while
			
			index++;
		}

        if (m_HVTAniformId == null || m_HVTEvolveLevel != evolveLevel)
        {
            LoadHVT(evolveLevel);
        }
	}

	public GameObject GetEnemyObj(string aniformId)
	{
		// For the high-value target this returns the copy whose root GetHVTRoot last selected, so
		// it depends on that earlier call.
		if (aniformId == m_HVTAniformId) 
		{
			return GetHVTObj();		
		}

		GameObject ret = null;
		enemyObjs.TryGetValue(aniformId, out ret);
		if(ret == null)
		{
			CLog.LogError("can find aniform, aniform Id = " + aniformId);
		}		
		return ret;
	}

	private GameObject LoadEnemy(string modelPath, Transform modelRoot)
	{
		if (modelRoot.childCount > 0) 
		{
			NGUITools.DestroyChildren(modelRoot);
		}
		
		// The root starts hidden; ChangeEnemy activates it when the enemy enters.
		modelRoot.gameObject.SetActive(false);
		GameObject enemy = ResourceLoader.Load(modelRoot, modelPath);
		AddShadowForEnemy(modelRoot.gameObject);
		return enemy;
	}

	private void AddShadowForEnemy(GameObject shadowRoot)
	{
		GameObject child = NGUITools.AddChild(shadowRoot, shadow);
		Transform shadowTransform = child.transform;
		shadowTransform.localPosition = shadowPosition;
		shadowTransform.localEulerAngles = shadowRotate;
		shadowTransform.localScale = shadowScale;
	}

	//appear & disappear
	private Transform GetEnemyRoot(string AniformId)
	{
		// Each high-value target request picks HVTRoot2 if HVTRoot is already showing, otherwise
		// HVTRoot, so two copies can be on screen together.
		if (AniformId == m_HVTAniformId) 
		{
			return GetHVTRoot();
		}

		Transform ret = null;
		enemyDic.TryGetValue(AniformId, out ret);
		if(ret == null)
		{
			CLog.LogError("can't find aniform, aniform Id = " + AniformId);
		}
		return ret;
	}

	public void ChangeEnemy(string AniformId)
	{
		Transform root = GetEnemyRoot(AniformId);
		// A root that is already visible only restarts its animation; otherwise it is shown, and
		// the model gets an AnimationController if it lacks one before Init.
		if(root != null && root.gameObject.activeSelf)
		{	
			Transform model = root.GetChild(0);
            AnimationController c = model.GetComponent<AnimationController>();
 			c.Init();
			return;
		}
		
		if (root != null)
		{

            root.gameObject.SetActive(true);
            Transform model = root.GetChild(0);

			var c = model.GetComponent<AnimationController>();
			if(c == null)
			{
				c = model.gameObject.AddComponent<AnimationController>();
			}
			c.Init();

		}
	}

	public void Disappear(string AniformId)
	{
		// For the high-value target, HVTRoot2 is hidden while it is active, otherwise HVTRoot;
		// GetEnemyRoot is avoided here because it would pick a root and change m_HVTIndex.
		Transform root = AniformId == m_HVTAniformId ? (HVTRoot2.gameObject.activeSelf ? HVTRoot2 : HVTRoot) : GetEnemyRoot(AniformId);
		if(!root.gameObject.activeSelf)
		{	
			return;
		}
		
		root.gameObject.SetActive(false);
	}

	//get enemyInfo
	public AniformInfo GetMonster(int index)
	{
		return enemyInfos[index];
	}

	//reset
	public void ResetEnemyRoots() 
	{
		foreach(var t in enemyRoots)
		{
			t.gameObject.SetActive(false);
		}
		HVTRoot.gameObject.SetActive(false);
		HVTRoot2.gameObject.SetActive(false);
	}

	#region HVT

	/// <summary>
	/// Each root gets its own instance of the same model so both copies can appear at once.
	/// </summary>
	private void LoadHVT(int evolveLevel)
	{
		m_HVTEvolveLevel = evolveLevel; 
		m_HVTAniformId = ChaosModule.highValueTargetCfg.GetMatchedAniformId(evolveLevel);
		AniformCfg.AniformPrototype cfg = ChaosModule.monstersCfg.GetMonsterCfg(m_HVTAniformId);
		m_HVTObj = LoadEnemy("MonsterModels/" + cfg.GetMonsterModelPath(), HVTRoot);
		m_HVTObj2 = LoadEnemy("MonsterModels/" + cfg.GetMonsterModelPath(), HVTRoot2);
	}
	
	private Transform GetHVTRoot() 
	{
		if (HVTRoot.gameObject.activeSelf) 
		{
			m_HVTIndex = 2;
			return HVTRoot2;
		} 
		else 
		{
			m_HVTIndex = 1;
			return HVTRoot;
		}
	}
	
	private GameObject GetHVTObj() 
	{
		if (m_HVTIndex == 2) 
		{
			return m_HVTObj2;
		}
		else
		{
			return m_HVTObj;
		}
	}
	#endregion

	#region Hide & Show
	/// <summary>
	/// Toggles only enemyRootObj; each enemy root keeps its own active state.
	/// </summary>
	public void Hide(){
		enemyRootObj.SetActive(false);
	}
	public void Show(){
		enemyRootObj.SetActive(true);
	}
	#endregion
}
