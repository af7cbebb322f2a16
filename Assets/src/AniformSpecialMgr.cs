/*
 * Holds the specials one aniform owns, in the order the owned-special table lists their ids, and
 * drives them as a group. The constructor builds one AniformSpecial per id, Update forwards the
 * clock poll to each, and the bulk operations end phases for unlocked specials only. List position
 * is the identity in saved data: ToData records each position with its snapshot, SetData writes
 * snapshots back by position, and the nested Data class converts those parallel lists to and from
 * a dictionary.
 */
using System;
using System.Collections.Generic;

public class AniformSpecialMgr
{
    private int m_aniformIndex;
    /// <summary>
    /// Order is fixed by the owned-special table; positions in this list are what the save data
    /// refers to.
    /// </summary>
    private List<AniformSpecial> m_specials = new List<AniformSpecial>();

    public AniformSpecialMgr(int aniformIndex, AniformSpecialCfg specialCfg, AniformOwnedSpecialCfg ownedSpecialCfg)
    {
        m_aniformIndex = aniformIndex;

        // ownedSpecial
        AniformOwnedSpecialPrototype wholePrototype = ownedSpecialCfg.GetByMonsterIndex(aniformIndex);
       
        int[] specialIds = wholePrototype.specialIds;
        foreach(int specialId in specialIds)
        {
            // GetBySpecialId returns null for an unknown id, and the special is built with
            // whatever it returns.
            AniformSpecialPrototype prototype = specialCfg.GetBySpecialId(specialId);
            AniformSpecial special = new AniformSpecial(prototype);
            m_specials.Add(special);
        }
    }    

    public void Init()
    {
        foreach(AniformSpecial special in m_specials)
        {
            special.Init();
        }
    }

    // Properties All

    public int Count{ get{ return m_specials.Count; } }

    // ID & Index

    public int IdToIndex(int specialId)
    {
        // Linear search that returns the first match, or -1 if the id is absent.
        for(int i=0; i<m_specials.Count; i++)
        {
            if( m_specials[i].SpecialId == specialId ){ return i; }
        }
        return -1;
    }

    // Element By xxx

    public AniformSpecial GetById(int specialId)
    {
        // Returns the first special with this id, or null.
        foreach(AniformSpecial special in m_specials)
        {
            if( special.SpecialId == specialId ){ return special; }
        }
        return null;
    }

    public AniformSpecial GetByIndex(int index)
    {
        if( !IsValidIndex(index) ){ return null; }
        return m_specials[index];
    }

    // IsValidXXX

    public bool IsValidIndex(int index)
    {
        // Valid indexes run from 0 to Count - 1; an empty list has none.
        if( index < 0 || index >= Count ){ return false; }
        return true;
    }

    // GetNextXXX

    public int GetNextLockedSpecial()
    {
        // Returns the first locked special in list order, e.g. 0 and 1 unlocked and 2 locked gives
        // 2; gives -1 when all are unlocked or the list is empty.
        int nextIndex = -1;
        for(int i=0; i<Count; i++)
        {
            if( !m_specials[i].IsUnlocked() )
            {
                nextIndex = i;
                break;
            }
        }
        return nextIndex;
    }

    // operation

    public void ActiveOver()
    {
        for(int i=0; i<Count; i++)
        {
            // Locked specials are skipped; AniformSpecial.ActiveOver is also a no-op outside
            // Active, so only active ones end and move into cooldown.
            if( !m_specials[i].IsUnlocked() ){ continue; }
            m_specials[i].ActiveOver();
        }
    }
    
    public void CooldownOver()
    {
        for(int i=0; i<Count; i++)
        {
            if( !m_specials[i].IsUnlocked() ){ continue; }
            m_specials[i].CooldownOver();
        }
    }

    public void Update()
    {
        foreach(AniformSpecial special in m_specials)
        {
            special.Update();
        }
    }

    public bool IsAnySpecialInState(AniformSpecial.State state)
    {
        foreach(AniformSpecial special in m_specials)
        {
            // Only unlocked specials are considered.
            if( !special.IsUnlocked() ){ continue; }
            if( special.GetState() == state ){ return true; }
        }
        return false;
    }

    public int GetCooldowningSpecialCount()
    {
        int cooldowningCount = 0;
        for(int i=0; i<Count; i++)
        {
            if( !m_specials[i].IsUnlocked() ){ continue; }
            // Counts unlocked specials that are in Cooldown.
            if( m_specials[i].IsCooldowning() )
            {
                cooldowningCount++;
            }
        }
        return cooldowningCount;
    }

    public void SetData(Data data)
    {
        if( data == null ){ return; }
        // The loop count comes from specialDatas and each index from specialIndexs at the same
        // position, so the two lists must stay aligned; an index outside the list is logged and
        // skipped.
        for(int i=0, max=data.specialDatas.Count; i<max; i++)
        {
            int index = data.specialIndexs[i];
            AniformSpecial special = GetByIndex(index);
            if( special == null )
            {
                CLog.LogError(string.Format("Can't find special {0} in specialMgr", index));
                continue;
            }
            special.SetData(data.specialDatas[i]);
        }
    }

    public Data ToData()
    {
        Data data = new Data();
        // Each stored index is the list position, so ToData followed by SetData puts every
        // snapshot back on the same special.
        for(int i=0; i<Count; i++)
        {
            data.specialIndexs.Add(i);
            data.specialDatas.Add(m_specials[i].ToData());
        }
        return data;
    }

    #region Data

    /// <summary>
    /// Parallel lists: entry i of specialIndexs and entry i of specialDatas describe the same
    /// special.
    /// </summary>
    public class Data
    {
        public List<int> specialIndexs = new List<int>();
        public List<AniformSpecial.Data> specialDatas = new List<AniformSpecial.Data>();

        #region Load

        public void LoadFrom(Dictionary<string, object> dict)
        {
            specialIndexs.Clear();
            specialDatas.Clear();

            // Each field is stored as its own list under its own key, aligned by position; the
            // count comes from "indexs", and each element is converted with a default of false or
            // 0.
            List<object> indexs = JSONUtil.GetListFromDict(dict, "indexs");
            List<object> isUnlockeds = JSONUtil.GetListFromDict(dict, "isUnlocked");
            List<object> stateFlags = JSONUtil.GetListFromDict(dict, "stateFlag");
            List<object> activeBeginTimes = JSONUtil.GetListFromDict(dict, "activeBeginTime");
            List<object> activeEndTimes = JSONUtil.GetListFromDict(dict, "activeEndTime");
            List<object> cooldownBeginTimes = JSONUtil.GetListFromDict(dict, "cooldownBeginTime");
            List<object> cooldownEndTimes = JSONUtil.GetListFromDict(dict, "cooldownEndTime");
            for(int i=0, max=JSONUtil.GetCount(indexs); i<max; i++)
            {
                int specialIndex = JSONUtil.ObjectToInt(indexs[i], 0);
                AniformSpecial.Data specialData = new AniformSpecial.Data();
                specialData.isUnlocked = JSONUtil.ObjectToBool(isUnlockeds[i], false);
                specialData.stateFlag = JSONUtil.ObjectToInt(stateFlags[i], 0);
                specialData.activeBeginTime = JSONUtil.ObjectToDouble(activeBeginTimes[i], 0);
                specialData.activeEndTime = JSONUtil.ObjectToDouble(activeEndTimes[i], 0);
                specialData.cooldownBeginTime = JSONUtil.ObjectToDouble(cooldownBeginTimes[i], 0);
                specialData.cooldownEndTime = JSONUtil.ObjectToDouble(cooldownEndTimes[i], 0);

                specialIndexs.Add(specialIndex);
                specialDatas.Add(specialData);
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the layout that LoadFrom reads: one list per field under the same keys, aligned
        /// by position.
        /// </summary>
        public Dictionary<string, object> SaveTo()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            List<object> isUnlockeds = new List<object>();
            List<object> stateFlags = new List<object>();
            List<object> activeBeginTimes = new List<object>();
            List<object> activeEndTimes = new List<object>();
            List<object> cooldownBeginTimes = new List<object>();
            List<object> cooldownEndTimes = new List<object>();
            for(int i=0, max=specialDatas.Count; i<max; i++)
            {
                AniformSpecial.Data specialData = specialDatas[i];
                isUnlockeds.Add(specialData.isUnlocked);
                stateFlags.Add(specialData.stateFlag);
                activeBeginTimes.Add(specialData.activeBeginTime);
                activeEndTimes.Add(specialData.activeEndTime);
                cooldownBeginTimes.Add(specialData.cooldownBeginTime);
                cooldownEndTimes.Add(specialData.cooldownEndTime);
            }
            dict["indexs"] = specialIndexs;
            dict["isUnlocked"] = isUnlockeds;
            dict["stateFlag"] = stateFlags;
            dict["activeBeginTime"] = activeBeginTimes;
            dict["activeEndTime"] = activeEndTimes;
            dict["cooldownBeginTime"] = cooldownBeginTimes;
            dict["cooldownEndTime"] = cooldownEndTimes;

            return dict;
        }

        #endregion
    }

    #endregion
}
