/*
 * Base for branching commands: SucceedOver or FailOver copies the matching branch id into
 * nextCmdId, then finishes the command.
 */
using UnityEngine;
 
public abstract class CmdCondition : Cmd {

    public int    succeedCmdId;
    public int    failCmdId;

    protected void SucceedOver() {
        nextCmdId = succeedCmdId;
        Over();
    }

    protected void FailOver() {
        nextCmdId = failCmdId;
        Over();
    }
}
