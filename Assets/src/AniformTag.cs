/*
 * Lights this tag's sprite only while its prototype is the selected one: it listens to the static
 * selection event while enabled, and Init records the monsterId and the starting state.
 */
using static AniformCfg;
using UnityEngine;

public class AniformTag : MonoBehaviour
{
	public UISprite tag;
	private CollectionAniformInfo m_aniformInfo;
	private string aniformID;

	public void OnEnable()
	{
		CollectionAniformInfo.onSelectionAniformTagChanged += OnSelectionAniformTagChanged;
	}

	public void OnDisable()
	{
		CollectionAniformInfo.onSelectionAniformTagChanged -= OnSelectionAniformTagChanged;
	}

	/// <summary>
	/// Only the tag whose monsterId matches the selection stays lit.
	/// </summary>
	public void OnSelectionAniformTagChanged(AniformPrototype selectedPrototype)
	{
		// Init must run first, since aniformID is unset until then and Equals would be called on
		// null.
		tag.enabled = aniformID.Equals(selectedPrototype.monsterId);
	}

	public void Init(CollectionAniformInfo aniformInfo, AniformPrototype prototype, bool selected)
	{
		m_aniformInfo = aniformInfo;
		aniformID = prototype.monsterId;
		tag.enabled = selected;
	}
}
