/*
 * Ends once time seconds of Time.time have passed since Init; a negative time keeps it running
 * indefinitely.
 */
using UnityEngine;

public class CmdWait : Cmd {

    public float    time;

    private float    m_startTime;

    public override void Init() {
        m_startTime = Time.time;
    }

    public override void Run() {

        if(time < 0) {
            return;
        }

        if((Time.time - m_startTime) >= time) {
            Over();
        }
    }
}
