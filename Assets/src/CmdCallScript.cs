/*
 * Starts another script file through ScriptMgr and finishes in the same Run call.
 */
using UnityEngine;

public class CmdCallScript : Cmd {

    public ScriptFileName fileName;

    public override void Init() {
    }

    public override void Run() {
        ScriptMgr.Instance.StartScriptFile(fileName);
        Over();
    }
}
