/*
 * Holds the editable settings of one buff as a Unity asset and turns its effect, event and filter
 * lists into compact strings. The nested EventEffects and FilterCfg classes are serializable rows.
 * Their ToString methods feed the static array overloads, which skip null or empty entries and
 * join the rest with '#' or '$'. FilterCfg.FromString reads back the ';'-separated form that
 * FilterCfg.ToString writes, using the static string-to-enum helpers, which log and fall back to a
 * default on bad input. Two more static helpers join buff assets' names into one delimited string
 * and split such a string by a delimiter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BuffPrototype : ScriptableObject {
    public const float DURATION_FOREVER = -1f;
    /// <summary>
    /// Static and not readonly; the color field initializer reads it when each instance is created,
    /// so changing it affects only instances created afterwards.
    /// </summary>
    public static Color DEFAULT_COLOR = Color.white;

    public string buffName;
    public string icon;
    public float duration;
    /// <summary>
    /// Range clamps only what the Inspector allows; values assigned from code are not limited to
    /// 0–3600.
    /// </summary>
    [Range(0, 3600)]
    public float interval;
    /// <summary>
    /// As with interval, the 0–99 limit holds only for Inspector edits.
    /// </summary>
    [Range(0, 99)]
    public int stackMax;
    public int extValue;
    public bool visible = true;
    public Color color = DEFAULT_COLOR;

    public AbilityEffect[] effectsEntry;
    public AbilityEffect[] effectsExit;
    public AbilityEffect[] effectsInterval;
    public EventEffects[] events;
    public FilterCfg[] filters;

    public enum FilterType {
        Damage,
    }

    public enum EventType {
        None,
        BeHit,              // 被击
        Hit,                // 击中
        CounterAttack,      // 反击
        FightWin,           // 战斗获胜
        FightLose,          // 战斗失败
        Block,              // 挡住
        Combo = 10,         // Combo
    }

    public enum FilterMethod {
        All,            // 通用
        Fixed,          // 固定
        ExtValue,       // 额定值
    }

    [Serializable]
    public class EventEffects {
        public EventType eventType;
        [Range(0, 100)]
        public int chance = 100;
        public AbilityEffect[] effects;

        public override string ToString() {
            // Returning null makes the array overload drop this row, so a None event, a zero
            // chance or an empty effect list never appears in the joined string.
            if (eventType == EventType.None || chance == 0 || effects.Length == 0) {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            // For example, Hit with chance 50 and effects printing "a" and "b" gives "Hit#50#a#b".
            sb.Append(eventType + "#" + chance);

            string fxStr = BuffPrototype.ToString(effects);
            // If every effect is null or prints empty, only "eventType#chance" remains.
            if (!string.IsNullOrEmpty(fxStr)) {
                sb.Append('#');
                sb.Append(fxStr);
            }

            return sb.ToString();
        }
    }

    [Serializable]
    public class FilterCfg {
        public FilterType type;
        public DamageType damageType;
        public FilterMethod method;
        [Range(0, 100)]
        public int chance = 100;
        public int value;

        public override string ToString() {
            // The fourth field is value, as FromString reads it.
            return type + ";" + damageType + ";" + method + ";" + value;
        }

        /// <summary>
        /// 从字符串里读取信息
        /// </summary>
        /// <param name="filterStrs">字符串信息</param>
        public void FromString(string filterStrs) {
            // Needs at least four ';' fields, or indexing throws; int.Parse throws on a
            // non-number, while bad enum text only logs and falls back to a default. chance is not
            // touched and keeps its current value.
            string[] filterStrArr = filterStrs.Split(';');

            type = StringToFilterType(filterStrArr[0]);
            damageType = StringToEnum.StringToDamageType(filterStrArr[1]);
            method = BuffPrototype.StringToFilterMethod(filterStrArr[2]);
            value = int.Parse(filterStrArr[3]);
        }
    }

    // Property -------------------------------------

    public string LocalizedName {
        get {
            // Looks up the key built by LocalNameKey, so renaming buffName changes which localized
            // text is found.
            return Localization.Localize(LocalNameKey);
        }
    }

    public string LocalNameKey {
        get {
            // For example, buffName "Poison" gives "Buff_Poison".
            return "Buff_" + buffName;
        }
    }

    // System -------------------------------

    public override string ToString() {
        // For example, "BuffPrototype[Poison]".
        return string.Format("BuffPrototype[{0}]", buffName);
    }

    /// <summary>
    /// Gives an empty string for a null or empty array. It skips null entries and those that print
    /// empty, and adds '#' only after the first kept entry, so [a, null, "", b] gives "a#b".
    /// </summary>
    public static string ToString(AbilityEffect[] effects) {
        if (effects == null || effects.Length == 0) {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        foreach (var fx in effects) {
            if (fx == null) {
                continue;
            }

            string fxStr = fx.ToString();
            if (string.IsNullOrEmpty(fxStr)) {
                continue;
            }

            if (sb.Length > 0) {
                sb.Append('#');
            }
            sb.Append(fxStr);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Uses '$' between events, which differs from the '#' inside each event string, so the two
    /// levels stay separable.
    /// </summary>
    public static string ToString(EventEffects[] events) {
        if (events == null || events.Length == 0) {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        foreach (var ev in events) {
            if (ev == null) {
                continue;
            }

            string evStr = ev.ToString();
            if (string.IsNullOrEmpty(evStr)) {
                continue;
            }

            if (sb.Length > 0) {
                sb.Append('$');
            }
            sb.Append(evStr);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Joins filters with '#'; each filter string uses ';' internally.
    /// </summary>
    public static string ToString(FilterCfg[] filters) {
        if (filters == null || filters.Length == 0) {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        foreach (var fi in filters) {
            if (fi == null) {
                continue;
            }

            string filterStr = fi.ToString();
            if (string.IsNullOrEmpty(filterStr)) {
                continue;
            }

            if (sb.Length > 0) {
                sb.Append('#');
            }
            sb.Append(filterStr);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Gives null for a null or empty array and skips null entries. It uses the Unity object name
    /// (the asset name), not buffName.
    /// </summary>
    public static string BuffPrototypesToFileNamesString(BuffPrototype[] prototypes, char contactChar) {
        if (ArrayUtil.IsNullOrEmpty(prototypes)) {
            return null;
        }

        List<string> fileNames = new List<string>();
        foreach (var prototype in prototypes) {
            if (prototype == null) {
                continue;
            }
            fileNames.Add(prototype.name);
        }

        string[] fileNameArr = fileNames.ToArray();
        string str = StringUtil.StringArrayToString(fileNameArr, contactChar);
        return str;
    }

    /// <summary>
    /// Gives null for a null or empty string; empty segments, such as those from doubled
    /// separators, are skipped.
    /// </summary>
    public static BuffPrototype[] FileNamesStringToBuffPrototypes(string str, char splitChar) {
        if (string.IsNullOrEmpty(str)) {
            return null;
        }

        List<BuffPrototype> ret = new List<BuffPrototype>();
        string[] strArr = str.Split(splitChar);
        foreach (string fileName in strArr) {
            if (string.IsNullOrEmpty(fileName)) {
                continue;
            }

            BuffPrototype prototype = null;
            if (prototype == null) {
                continue;
            }
            ret.Add(prototype);
        }

        return ret.ToArray();
    }

    #region Static String To Enum -------------------------------------
    /// <summary>
    /// Parsing ignores case, so "fixed" gives Fixed. Null, empty or unknown text logs and gives
    /// All. Enum.Parse also accepts digits, so "1" gives Fixed.
    /// </summary>
    public static BuffPrototype.FilterMethod StringToFilterMethod(string typeStr) {
        BuffPrototype.FilterMethod retType = FilterMethod.All;
        if (string.IsNullOrEmpty(typeStr)) {
            CLog.LogError("StringToFilterMethod[" + typeStr + "] is null or empty.");
            return retType;
        }

        try {
            retType = (BuffPrototype.FilterMethod)Enum.Parse(typeof(BuffPrototype.FilterMethod), typeStr, true);
            return retType;
        } catch (Exception e) {
            CLog.LogError("StringToFilterMethod[" + typeStr + "] exception: " + e.Message);
            return retType;
        }
    }

    /// <summary>
    /// Same rules as StringToFilterMethod, with Damage as the fallback.
    /// </summary>
    public static BuffPrototype.FilterType StringToFilterType(string typeStr) {
        BuffPrototype.FilterType retType = FilterType.Damage;
        if (string.IsNullOrEmpty(typeStr)) {
            CLog.LogError("StringToFilterType[" + typeStr + "] is null or empty.");
            return retType;
        }

        try {
            retType = (BuffPrototype.FilterType)Enum.Parse(typeof(BuffPrototype.FilterType), typeStr, true);
            return retType;
        } catch (Exception e) {
            CLog.LogError("StringToFilterType[" + typeStr + "] exception: " + e.Message);
            return retType;
        }
    }

    /// <summary>
    /// Same rules, with None as the fallback; "combo" or "10" gives Combo.
    /// </summary>
    public static BuffPrototype.EventType StringToEventType(string typeStr) {
        BuffPrototype.EventType retType = EventType.None;
        if (string.IsNullOrEmpty(typeStr)) {
            CLog.LogError("StringToEventType[" + typeStr + "] is null or empty.");
            return retType;
        }

        try {
            retType = (BuffPrototype.EventType)Enum.Parse(typeof(BuffPrototype.EventType), typeStr, true);
            return retType;
        } catch (Exception e) {
            CLog.LogError("StringToEventType[" + typeStr + "] exception: " + e.Message);
            return retType;
        }
    }
    #endregion
}
