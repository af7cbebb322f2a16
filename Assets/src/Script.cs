/*
 * Runs a list of commands as a small state machine keyed by command id. After the AddCmd calls,
 * Init builds the id table and points at m_initCmdId. Each Run tick initializes the current
 * command once and runs it. When the command is over or non-blocking, the script moves to
 * nextCmdId, or to id + 1 if that is 0. Reaching an id with no command ends the script and
 * disposes every command.
 */
using System.Collections.Generic;
using System.Collections;

[System.Serializable]
public class Script
{
	private List<Cmd> m_cmds = new List<Cmd>();
	
	public ScriptFileName fileName;
	public int m_curCmdId;
	private bool m_isOver = false;
	public int m_initCmdId;
	/// <summary>
	/// Filled only by Init, so FindCmd needs Init to run first; duplicate ids make Hashtable.Add
	/// throw.
	/// </summary>
	private Hashtable m_cmdTable;
	private Dictionary<string, object> m_datas = new Dictionary<string, object>();
	
	public void AddCmd(Cmd cmd)
	{
		m_cmds.Add(cmd);
		cmd.script = this;
	}

	public void Init()
	{
		if (m_cmds.Count == 0)
		{
			return ;
		}
		
		m_cmdTable = new Hashtable();
		for (int i = 0; i < m_cmds.Count; i++)
		{
			m_cmdTable.Add(m_cmds[i].id, m_cmds[i]);
		}
		
		StartCmd(m_initCmdId);
	}
	
	private void StartCmd(int cmdId)
	{
		m_curCmdId = cmdId;
		m_isOver = false;
	}

	public int CmdCount
	{
		get { return m_cmds.Count; }
	}
	
	public bool IsOver()
	{
		return m_isOver;
	}
	
	private void SetOver()
	{
		m_isOver = true;

		foreach(Cmd cmd in m_cmds)
		{
			if(cmd != null)
			{
				cmd.Dispose();
			}
		}
	}

	public Cmd FindCmd(int cmdId)
	{
		return (Cmd)m_cmdTable[cmdId];
	}

	public Cmd GetCurrentCmd()
	{
		var cmd = FindCmd(m_curCmdId);
		return cmd;
	}

	public void SetCurrentCmd(int cmdId)
	{
		m_curCmdId = cmdId;

		var cmd = FindCmd(m_curCmdId);
		if(cmd != null)
		{
			// UNINIT makes the jumped-to command initialize again on its next tick.
			cmd.state = Cmd.State.UNINIT;
		}
	}

	public void Run()
	{
		if(m_isOver)
		{
			return;
		}
		
		var cmd = GetCurrentCmd();
		if(cmd == null)
		{
			SetOver();
			return;
		}
		
		if(cmd.state == Cmd.State.UNINIT)
		{
			cmd.Init();
			cmd.state = Cmd.State.RUN;
		}

		if(cmd.state == Cmd.State.RUN)
		{
			cmd.Run();
		}
		
		if(cmd.state == Cmd.State.OVER ||
			!cmd.blocking)
		{
			if(cmd.state == Cmd.State.OVER)
			{
				// Reset so a command reached again by a loop initializes afresh.
				cmd.state = Cmd.State.UNINIT;
			}
			
			if(cmd.nextCmdId == 0)
			{
				++m_curCmdId;
			}
			else
			{
				m_curCmdId = cmd.nextCmdId;
			}
			
			var nextCmd = FindCmd(m_curCmdId);
			if(nextCmd == null)
			{
				SetOver();
			}
		}
	}

	public void SetData(string arg, object data)
	{
		m_datas[arg] = data;
	}

	public object GetData(string arg)
	{
		object data = null;
		m_datas.TryGetValue(arg, out data);
		return data;
	}
}
