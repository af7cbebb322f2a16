/*
 * Static string constants: three ARG_ keys and one clear-event-flags name.
 */
using UnityEngine;

public class ScriptConst
{
	public static string ARG_ATTACK_MOVE = "attackMove";
	public static string ARG_DODGE_DIR = "dodgeDir";
	public static string ARG_DEFLECT_DIR = "deflectDir";
	
	public static string Clear_Event_Flags = "ClearEventFlags";
}
