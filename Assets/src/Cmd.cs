/*
 * Abstract base for script commands: subclasses supply Init and Run, and a command ends itself by
 * calling Over, which sets state to OVER. The public fields carry the command's id, the next
 * command id and the owning script.
 */
using UnityEngine;

public abstract class Cmd {
     
    public static int NO_CMD = -1; 

    public enum State : int {
        UNINIT = 0,
        RUN    = 1,
        OVER
    }   
    
    public int        id;
    public State      state;
    public bool       blocking = true;
    public int        nextCmdId;
    public float      cooldownTime;
    public int        cooldownCmdId;
    public Script     script;

    public abstract void Init();
    public abstract void Run();

    public void Over() {
        state = State.OVER;
    }     

    public virtual void Dispose() {}

    public bool IsRun() {
        return (state == State.RUN);
    }
}
