/*
 * Keeps one knocked-out dialog per dead hero under this object, keyed by hero id. A death event or
 * Init creates the dialog for that id, or re-initialises it if one exists. Each new dialog gets a
 * panel depth above every panel already under this object so it draws on top. Dialogs leave
 * through CloseWindow, and closing the last one also closes the restore message screen. The static
 * Instance is whichever object last ran Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneticDeathWindowList : MonoBehaviour
{
	public GameObject geneticKnockWindow;
	
	/// <summary>
	/// Maps a hero id to its open dialog; the ContainsKey check before Add keeps ids unique.
	/// </summary>
	public Dictionary<int, DialogGeneticKnockedOut> geneticWindows = new Dictionary<int, DialogGeneticKnockedOut>();

	private static GeneticDeathWindowList mInstance;
	public static GeneticDeathWindowList Instance
	{
		get
		{
			return mInstance;
		}
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnEnable()
	{
		Hero.onHeroDie += OnGenticDie;
	}

	void OnDisable()
	{
		Hero.onHeroDie -= OnGenticDie;
	}

	public void Init(Hero hero) 
	{
		CreatKnockOutWindow(hero);
	}

	public void OnGenticDie(int id, int reviveTime) 
	{
		HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
		Hero hero = heroMgr.GetById(id);
		CreatKnockOutWindow(hero);
	}

	public void CreatKnockOutWindow(Hero hero) 
	{
		int id = hero.HeroId;

		// A hero that dies again while its dialog is open reuses that dialog with the new revive
		// time.
		if (geneticWindows.ContainsKey(id))
		{
			geneticWindows[id].Init(hero);
		}
		else 
		{
			GameObject geneticWindow = NGUITools.AddChild(gameObject, geneticKnockWindow);
			geneticWindow.name = "GeneticDeathItem_" + id;

			// For example, a root depth of 10 with child panels at 11 and 14 gives the new dialog
			// depth 15.
			int depth = GetComponent<UIPanel>().depth;
			UIPanel[] allPanels = gameObject.GetComponentsInChildren<UIPanel>();
			if (allPanels != null)
			{
				foreach(var panel in allPanels)
				{
					if (panel.depth > depth)
					{
						depth = panel.depth;
					}
				}
			}
			geneticWindow.GetComponent<UIPanel>().depth = depth + 1;
			NGUITools.SetActive(geneticWindow, true);
			Transform window = geneticWindow.transform;
			window.localScale = Vector3.one;
			window.localPosition = Vector3.zero;


			DialogGeneticKnockedOut knockOutWindow = geneticWindow.GetComponent<DialogGeneticKnockedOut>();
			if (knockOutWindow != null)
			{
				knockOutWindow.Init(hero);
			}

			geneticWindows.Add(id, knockOutWindow);
		}
	}

	public void CloseWindow(int heroId)
	{
		if (!geneticWindows.ContainsKey(heroId))
		{
			return;
		}

		DestroyObject(geneticWindows[heroId].gameObject);
		geneticWindows.Remove(heroId);

		// With the last dialog gone, the screen hosting the list is closed.
		if (geneticWindows.Count == 0)
		{
			TUIScreenMgr.Instance.CloseScreen(UIObjects.UIScreen.DialogGeneticRestoreMessage, false, null);
		}
	}

	public void OnAndroidBackPressed()
	{
		if (geneticWindows.Count == 0)
		{
			return;
		}
		// A back press closes one dialog, the last in the dictionary's value enumeration, using
		// the same pop effect as a normal close.
		List<DialogGeneticKnockedOut> windows = new List<DialogGeneticKnockedOut>(geneticWindows.Values);
		if (windows.Count == 0)
		{
			return;
		}
		DialogGeneticKnockedOut knockWindow = windows[windows.Count - 1];
		knockWindow.CloseThisWindow();
	}
}
