/*
 * Keeps a persisted set of note names and shows an effect for each note whose matching inspector
 * item belongs to the current screen. Start subscribes to screen changes and restores the set from
 * PlayerPrefs. Every screen change and every Regist re-runs that check. Regist and UnRegist update
 * the set and save it, so they rely on the set created in Start.
 */
using UnityEngine;
using System.Collections.Generic;
using static UIObjects;

public class NotificationMgr : MonoBehaviour {
	private const string NOTES_KEY = "notes";
	private static NotificationMgr s_instance;

	[System.Serializable]
	public class NotificationItem {
		public string name;
		public GameObject target;
		public GameObject effectSource;
		public UIScreen screen;
		public Vector3 effectPosition = Vector3.zero;
		public Vector3 effectScale = new Vector3(1.0f, 1.0f,0.0f);
	}
		   
	public NotificationItem[] items;
	private HashSet<string> notes;

	public bool debugRegistA = false;

	public bool debugUnRegistA = false;

	void Awake(){
		s_instance = this;
	}

	public static NotificationMgr Instance{
		get{
			return s_instance;
		}
	}



	// Use this for initialization
	void Start () {
		TUIScreenMgr.OnScreenChanged += HandleOnScreenChanged;

		notes = new HashSet<string> ();

		ReadNotes ();
	}

	void OnDisable() {
		TUIScreenMgr.OnScreenChanged -= HandleOnScreenChanged;
	}

	void HandleOnScreenChanged (UIScreen oldScreen, UIScreen newScreen)
	{
		CheckForNotify ();

		// Debug switches: while set, each screen change registers or unregisters the note "A".
		if (debugRegistA) {
			Regist ("A");
		}

		if (debugUnRegistA) {
			UnRegist ("A");
		}
	}

	void CheckForNotify(){
		if (notes == null || notes.Count <= 0)
			return;



		foreach (string note in notes) {
			foreach(NotificationItem item in items){
				// Only the first item with a matching name is used for a note.
				if(note==item.name){
					Notify(item);
					break;
				}
			}
		}
	}

	void Notify(NotificationItem item){
		if (item.target == null || item.effectSource == null) {
			return;
		}

		GameObject target = item.target;

		//effect screen filter
		if (TUIScreenMgr.Instance.GetCurrentScreen () == item.screen) {

			// An existing direct child with the prefab's name means the effect is already shown,
			// so repeated checks do not stack copies.
			if(target.transform.FindChild(item.effectSource.name)!=null)
				return;

			//instantiate effect & set parent
			GameObject effect = Instantiate(item.effectSource);

			if(effect ==null)
				return;

			// Named after its source, as the child lookups above and in UnRegist expect.
			effect.name = item.effectSource.name;

			Transform effectTF = effect.transform;

			// Setting parent keeps the world transform, which is why the local scale and position
			// are assigned afterwards, relative to the target.
			effectTF.parent = target.transform;

			effectTF.localScale = item.effectScale;

			effectTF.localPosition = item.effectPosition;

		}

	}

	public void Regist(string name){
		if (notes.Contains (name))
			return;

		notes.Add (name);

		SaveNotes ();

		CheckForNotify ();
	}

	void SaveNotes(){
		if (notes == null || notes.Count == 0) {
			// An empty set deletes the key, so ReadNotes finds nothing on the next start.
			PlayerPrefs.DeleteKey(NOTES_KEY);
			return;
		}
	
		string newValue = string.Empty;

		foreach (string note in notes) {
			// Names are joined with a trailing colon, so {A, B} saves "A:B:". A name containing
			// ':' would come back split into pieces.
			newValue += note+":";
		}

		PlayerPrefs.SetString (NOTES_KEY, newValue);
	}

	void ReadNotes(){
		if (PlayerPrefs.HasKey (NOTES_KEY)) {
			string value = PlayerPrefs.GetString(NOTES_KEY);

			string[] noteNames = value.Split(new char[]{':'});

			foreach(string noteName in noteNames){
				//empty or null
				if(noteName==null || noteName==string.Empty)
					continue;

				notes.Add(noteName);
			}
		}
	}

	public void UnRegist(string name){
		if (notes.Contains (name)) {

			notes.Remove (name);

			SaveNotes ();

			foreach (NotificationItem item in items) {
				
				if (name == item.name) {
					Transform effectTF = item.target.transform.FindChild (item.effectSource.name);
					if (effectTF != null)
						DestroyImmediate (effectTF.gameObject);
					break;
				}
			}

		}
	}
}
