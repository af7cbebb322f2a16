/*
 * Jumps by copying dstCmdId into nextCmdId and finishing within one Run.
 */
using UnityEngine;

public class CmdGoto : Cmd {

    public int    dstCmdId;

    public override void Init() {
    }

    public override void Run() {
        nextCmdId = dstCmdId;
        Over();
    }

}
