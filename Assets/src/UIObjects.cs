using UnityEngine;
using System;

public class UIObjects : MonoBehaviour {
    
    /// <summary>
    /// Last instance to wake wins; Instance is null before any Awake.
    /// </summary>
    static UIObjects s_instance;				
	
	void Awake() {	
		s_instance = this;		
	}
	
	public static UIObjects Instance {
		get {
			return s_instance;
		}
	}
	

#region Common
    /// <summary>
    /// Values are stored by number in serialized configs, so existing numbers must not change; gaps
    /// are unused.
    /// </summary>
    public enum UIScreen {
        None = 0,
        NULL = None,

        Root = 1,
        BackgroundInitializing = 2,
        Initializing = 3,
        Main = 4,
        DialogBusyIndicatorNoBlock = 10,
        DialogBusyIndicatorBlocked = 11,
        DialogBusyIndicatorClient = 12,
        DialogNetworkPrompt = 13,
        DialogMessage = 14,

        DialogGreyOut = 16,

        FlashCommon = 17,

        CharacterLoading = 18,

        LabNavigationBar = 20,

        DialogHeroInfo = 21,
        DialogMonsterInfo = 22,

        DialogGeneticRestoreMessage = 23,

        ScreenSettings = 24,

        IdleRewardPopUp = 25,

        ScreenAppRate = 26,
        ScreenPrestige = 27,
        ScreenLottery = 28,

        DialogAniformCollection = 29,

        DialogCollectionAniformInfo = 30,

        ScreenFeedBack = 31,
        DialogCrystalPurchase = 32,

        ScreenEvolve = 33,

        DialgoStatsInfo = 34,

        ScreenLoading = 35,

        ScreenFXEditor = 100,
    }

    [System.Serializable]
    public class UIScreenCfg
    {
        public string name;
        public UIScreen screen;        
        public string prefabName;

        /// <summary>
        /// Screens whose prefabs are built together to make this one dialog.
        /// </summary>
        public UIScreen[] screenElements;  // it mainly happens that Dialog is build from several base UI element screens

        /// <summary>
        /// Set at runtime when the screen is built, so not saved with the config.
        /// </summary>
        [System.NonSerialized]
        public GameObject mainElement;         // the reference to the built UI element
        [System.NonSerialized]
        public GameObject[] elements; // same for sub ui
        /// <summary>
        /// False keeps the built objects alive and only hides them.
        /// </summary>
        public bool destroyOnHide = true; //by default it will be destroyed. For performance reasons we could decide to hide elements without destroying them.
    }
#endregion
}
