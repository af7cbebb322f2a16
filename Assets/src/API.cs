/// <summary>
/// Builds a Script through static calls: BeginScript starts a fresh one, each helper wraps one
/// command and appends it through Add, and EndScript returns it. The helpers need a prior
/// BeginScript, since m_script is null until then.
/// </summary>
public class API
{
    private static Script m_script;

    public static void BeginScript(int initCmdId = 1)
    {
        m_script = new Script();
        m_script.m_initCmdId = initCmdId;
    }

    public static Script EndScript()
    {
        return m_script;
    }

    private static Cmd Add(Cmd cmd, bool autoId = true)
    {
        if (cmd == null)
        {
            return null;
        }

        m_script.AddCmd(cmd);

        if (autoId)
        {
            // Ids follow insertion order from 1, and a nextCmdId of 0 makes Script.Run step to id
            // + 1.
            cmd.id = m_script.CmdCount;
            cmd.nextCmdId = 0;
        }

        return cmd;
    }

    public static Cmd CallScript(ScriptFileName fileName)
    {
        return Add(new CmdCallScript { fileName = fileName });
    }

    public static Cmd WaitTime(float time)
    {
        return Add(new CmdWait { time = time });
    }

    public static Cmd Goto(int dstCmdId)
    {
        return Add(new CmdGoto { dstCmdId = dstCmdId });
    }

    public static Cmd SetMark(ScriptMark mark, bool isOver, bool smartSave = true)
    {
        return Add(new CmdSetMark { mark = mark, isOver = isOver, smartSave = smartSave });
    }
}
