/*
 * Static entry points for opening dialogs. The Show and Prompt overloads fill in empty titles,
 * centered alignment and null callbacks, and they all reach MessageDialog. MessageDialog pops up
 * the dialog screen, loads its element and configures its DialogMessage as either a one-button
 * message or a yes/no prompt. The returned boolean reports only whether the dialog object and
 * component were found; the user's answer arrives through the callback. The remaining helpers open
 * other dialog screens by loading their element and popping up their screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageBox {
	public enum Type
	{
		message,
		prompt
	}

	public static bool Show( string message)
	{
		return Show( string.Empty, message);
	}
	
	public static bool Show( string title, string message )
	{
		return Show(title, message, null);
	}

	public static bool Show( string message, System.Action callBack)
	{
		return Show( string.Empty, message, callBack );
	}

    public static bool Show(string message, System.Action callBack, NGUIText.Alignment alignment)
    {
        return Show(string.Empty, message, callBack, alignment);
    }

	public static bool Show( string title, string message, System.Action callBack)
	{
		return Show( title , message, callBack, NGUIText.Alignment.Center);
	}

    public static bool Show(string title, string message, System.Action callBack, NGUIText.Alignment alignment)
    {
        return MessageDialog( title, message, callBack, null, alignment, Type.message);
    }	

	#region prompt

	public static bool Prompt( string message )
	{
		return Prompt( string.Empty, message );
	}

	public static bool Prompt( string title, string message )
	{
		return Prompt( title, message, null );
	}

	public static bool Prompt( string message, System.Action<bool> callBack, bool hasDisappearAnim = true )
	{
		return Prompt( string.Empty, message, callBack, NGUIText.Alignment.Center, hasDisappearAnim );
	}

	public static bool Prompt( string message, System.Action<bool> callBack, NGUIText.Alignment alignment )
	{
		return Prompt( string.Empty, message, callBack, alignment );
	}

	public static bool Prompt( string title, string message, System.Action<bool> callBack )
	{
		return MessageDialog( title, message, null, callBack , NGUIText.Alignment.Center, Type.prompt);
	}

	public static bool Prompt(string title, string message, System.Action<bool> callBack, NGUIText.Alignment alignment, bool hasDisappearAnim = true )
	{
		return MessageDialog( title, message, null, callBack, alignment, Type.prompt, hasDisappearAnim );
	}

	#endregion

	public static bool MessageDialog( string title, string message, System.Action messageCallBack, System.Action<bool> promptCallBack
                                     ,NGUIText.Alignment alignment, Type type, bool hasDisappearAnim = true)
	{
		// The screen is popped up before the element is fetched, so the early returns below happen
		// after the pop-up was already requested.
		TUIScreenMgr.Instance.PopUpScreen( UIObjects.UIScreen.DialogMessage, true );
		
		GameObject msgBoxObj = ScreenFactory.Instance.LoadElement( UIObjects.UIScreen.DialogMessage, true );

		if( null == msgBoxObj )
			return false;

		DialogMessage msgComponent = msgBoxObj.GetComponent<DialogMessage>();

		if( null == msgComponent )
			return false;
		
		msgComponent.SetUI( title, message, alignment );
		msgComponent.hasDisappearAnim = hasDisappearAnim;

		// The type decides which callback is kept. SetInfo and SetPromptInfo each clear the other,
		// so the unused callback argument is discarded.
		switch( type )
		{
		case Type.message:
			msgComponent.SetInfo( messageCallBack );
			break;
		case Type.prompt:
			msgComponent.SetPromptInfo( promptCallBack );
			break;
		}

		return true;
	}

	public static void DialogGeneticRestoreMessage(Hero hero)
	{
        // If the genetic death window is already showing, it is re-initialized with the new hero
        // instead of being loaded and popped up again.
        if (GeneticDeathWindowList.Instance != null &&
            GeneticDeathWindowList.Instance.gameObject.activeSelf) {

            GeneticDeathWindowList.Instance.Init(hero);
            return;
        }

		GameObject obj = ScreenFactory.Instance.LoadElement( UIObjects.UIScreen.DialogGeneticRestoreMessage, true );
		if( null == obj )
			return;

		TUIScreenMgr.Instance.PopUpScreen( UIObjects.UIScreen.DialogGeneticRestoreMessage, true );

		GeneticDeathWindowList comp = obj.GetComponent<GeneticDeathWindowList>();
		if( null == comp )
			return;

		comp.Init(hero);
	}

	public static void DialogAniformCollection()
	{
		GameObject obj = ScreenFactory.Instance.LoadElement( UIObjects.UIScreen.DialogAniformCollection, true );
		if( null == obj ){
			return;
		}

		TUIScreenMgr.Instance.PopUpScreen( UIObjects.UIScreen.DialogAniformCollection, true );

		return;
	}
	/// <summary>
	/// Loads the element, initializes its CollectionAniformInfo with the chosen aniform and the
	/// list, then pops the screen up. A missing element ends the call silently.
	/// </summary>
	public static void DialogCollectionAniformInfo(AniformCfg.AniformPrototype aniform, List<AniformCfg.AniformPrototype> aniforms)
	{
		GameObject obj = ScreenFactory.Instance.LoadElement( UIObjects.UIScreen.DialogCollectionAniformInfo, true );
		if( null == obj ){
			return;
		}

		CollectionAniformInfo comp = obj.GetComponent<CollectionAniformInfo>();
		comp.Init (aniform, aniforms);

		TUIScreenMgr.Instance.PopUpScreen( UIObjects.UIScreen.DialogCollectionAniformInfo, true );
		return;
	}
}
