/*
 * Stores a script mark's over flag through ScriptMarkMgr, passing smartSave along, and finishes in
 * the same Run.
 */
using UnityEngine;

public class CmdSetMark : Cmd {

    public ScriptMark    mark;
    public bool          isOver;
    public bool          smartSave;

    public override void Init() {
    }

    public override void Run() {
        ScriptMarkMgr.SetOver(mark, isOver, smartSave);
        Over();
    }
}
