/*
 * Acts as one clickable tab that selects its category on the shared SkillTreeModifation and shows
 * or hides its tag as the selection moves to or from it.
 */
using UnityEngine;

public class SkillTreeModifationTab : MonoBehaviour
{
    public SkillTreeModifation genetic;
    public Skill.Category step;
    public UISprite selectedTag;

    public bool defaultSelected = false;

    void Awake()
    {
        genetic.onTabSelectedChanged += OnTabSelectedChanged;

        if (defaultSelected)
            genetic.SelectedTab = this;
    }

    void OnTabSelectedChanged(SkillTreeModifationTab from, SkillTreeModifationTab to)
    {
        if (from == this)
            Focus(false);

        if (to == this)
            Focus(true);
    }

    void OnClick()
    {
        PlaySound.PlaySFX_ButtonClick();

        genetic.SelectedTab = this;
    }
       

    /// <summary>
    /// The tag is hidden while the tab is focused and shown otherwise.
    /// </summary>
    void Focus(bool focus)
    {
        if (selectedTag != null)
            selectedTag.enabled = !focus;
    }

}
