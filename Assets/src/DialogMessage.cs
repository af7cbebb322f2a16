/*
 * Drives a pop-up message or yes/no prompt. SetUI fills the labels, then SetInfo or SetPromptInfo
 * keeps one callback and shows or hides the No button. The first click records its answer in
 * m_result, plays the disappear effect if hasDisappearAnim is set, and asks the screen manager to
 * close the dialog. The user callback is invoked from OnDisable, so the answer is delivered when
 * the object is deactivated, and OnEnable resets the answer for the next showing.
 */
using UnityEngine;

public class DialogMessage : MonoBehaviour {
	public bool hasDisappearAnim = true;

	public UILabel labelMessage;
	public UILabel labelTitle;
	public GameObject buttonNo;
	public UIGrid grid;

	public System.Action m_messageCallback;
	public System.Action<bool> m_promptCallback;

	public enum MessageResult
	{
		none,
		Yes,
		no
	}
	MessageResult m_result = MessageResult.none;
	
	/// <summary>
	/// Closing without a click leaves m_result at none, so CallBack invokes nothing.
	/// </summary>
	private void OnDisable()
	{
		PlaySound.PlaySFX_WindowClose();
		CallBack();
	}

	public void OnEnable()
	{
		m_result = MessageResult.none;

		// popup in elastic animation
		DialogPopEffect.Instance.PopupEffect(this.gameObject);

		PlaySound.PlaySFX_WindowPopUp();
	}
	
	/// <summary>
	/// Back acts as No while the No button is visible (prompt mode), and as OK otherwise.
	/// </summary>
	void OnAndroidBackPressed()
	{
		if( buttonNo.activeSelf )
		{
			OnClickNo();
		}
		else
		{
			OnClickOK();
		}
	}
	
	public void SetPromptInfo( System.Action<bool> promptCallBack )
	{
		m_messageCallback = null;
		m_promptCallback = promptCallBack;
		NGUITools.SetActive( buttonNo, true );
		grid.repositionNow = true;
	}
	
	public void SetInfo( System.Action messageCallBack )
	{
		m_promptCallback = null;
		m_messageCallback = messageCallBack;
		NGUITools.SetActive( buttonNo, false );
		grid.repositionNow = true;
	}

	public void SetUI(string title, string message, NGUIText.Alignment alignment)
	{
		labelMessage.text = message;
		labelTitle.text = title;
		labelMessage.alignment = alignment;
	}
	
	void OnClickOK()
	{
		// Later clicks are ignored until OnEnable resets the result, so a double tap during the
		// disappear animation cannot answer twice.
		if( m_result != MessageResult.none )
			return;
		
		m_result = MessageResult.Yes;
		
		DisappearAndCallBack();
	}

	void OnClickNo()
	{
		if( m_result != MessageResult.none )
			return;
		
		m_result = MessageResult.no;
		
		DisappearAndCallBack();
	}
	
	private void DisappearAndCallBack()
	{
		if (hasDisappearAnim)
		{
			DialogPopEffect.Instance.DisappearEffect (this.gameObject, EffectCallBack);
		}
		else 
		{
			EffectCallBack();
		}
	}

	private void CallBack()
	{
		if( m_result == MessageResult.Yes )
		{
			if ( null != m_messageCallback )
			{
				m_messageCallback();
			}
			if ( null != m_promptCallback )
			{
				m_promptCallback(true);
			}
		}
		
		if( m_result == MessageResult.no )
		{
			if ( null != m_promptCallback )
			{
				m_promptCallback(false);
			}
		}
	}
	
	private void EffectCallBack()
	{
		TUIScreenMgr.Instance.CloseScreen( UIObjects.UIScreen.DialogMessage, false );
	}
}
