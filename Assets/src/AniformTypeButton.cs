/*
 * Class tab for the collection screen. Clicking highlights it and sets SelectedType, and while
 * enabled it listens to onSelectedTypeChanged so it can unhighlight itself when another class is
 * chosen.
 */
using UnityEngine;

public class AniformTypeButton : MonoBehaviour
{
	public PlayerAniformType type;
	public bool defaultSetected = false;
	public UISprite tag;

	public void OnEnable ()
	{
		AniformCollection.Instance.onSelectedTypeChanged += OnSelectedTypeChanged;
	}

	public void OnDisable ()
	{
		AniformCollection.Instance.onSelectedTypeChanged -= OnSelectedTypeChanged;
	}

	public void Start ()
	{
		SetBg(defaultSetected);
	}

	public void OnSelectedTypeChanged (PlayerAniformType from, PlayerAniformType to)
	{
		if (to == type)
		{
			return;
		}
		SetBg(false);
	}

	public void OnClick ()
	{
		PlaySound.PlaySFX_ButtonClick();
		SetBg(true);
		AniformCollection.Instance.SelectedType = type;
	}

	private void SetBg(bool selected)
	{
		// Selected means the tag sprite is hidden.
		tag.enabled = !selected;
	}
}
