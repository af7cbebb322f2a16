/*
 * Non-blocking listener whose Run does nothing. A subclass calls SucceedOver when its event
 * occurs, which ends the command and moves the script to succeedCmdId.
 */
using UnityEngine;

public abstract class CmdListen : Cmd 
{
    public int    succeedCmdId;

    public CmdListen() {
        blocking = false;
    }

    public override void Init() {
    }

    public override void Run() {
        
    }

    /// <summary>
    /// 在设置Cmd Over的同时重新设置script的current
    /// </summary>
    public void SucceedOver() {
        Over();
        script.SetCurrentCmd(succeedCmdId); 
    }

}
