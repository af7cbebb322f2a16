/*
 * A clickable tab that selects its level-up step on the shared GeneticModifation and shows or
 * hides its own tag as the selection moves between tabs.
 */
using UnityEngine;

public class GeneticModifationTab : MonoBehaviour 
{
	public GeneticModifation genetic;
	public HeroLevelUpType step;
	public UISprite selectedTag;
	public bool defaultSelected;

	void Awake()
	{
		// Subscribes before a default tab selects itself, so the tab receives its own selection
		// event and focuses.
		GeneticModifation.onTabSelectedChanged += OnTabSelectedChanged;
		if (defaultSelected)
		{
			genetic.SelectedTab = this;
		}
	}

	void OnDestroy()
	{
		GeneticModifation.onTabSelectedChanged -= OnTabSelectedChanged;
	}

	void OnTabSelectedChanged(GeneticModifationTab from, GeneticModifationTab to)
	{
		if (from == this)
		{
			Focus(false);
		}

		if (to == this)
		{
			Focus(true);
		}
	}

	void OnClick()
	{
		PlaySound.PlaySFX_ButtonClick();
		genetic.SelectedTab = this;
	}

	void Focus(bool focus)
	{
		// Focused tabs hide selectedTag, and unfocused tabs show it.
		if (selectedTag != null)
			selectedTag.enabled = !focus;
	}
}
