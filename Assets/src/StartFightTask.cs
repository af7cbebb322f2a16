/*
 * Reports loading progress as a fixed list of named default steps followed by any extra loading
 * tasks. Next advances one step at a time; on reaching an extra step it runs that step's onLoad
 * callback, and it returns false once every step has passed. Progress divides the step count by
 * the total and, during an extra step, adds that task's own progress as a fraction of one step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class StartFightTask : ITask
{
    static string[] DEFAULT_STEP_DESCS = { "Load_Init", "Load_UpdateResource", "Load_Settings", "Load_Modules", "Load_FX", "Load_SFX", "Load_Player", "Load_Arena", "Load_Stage" };
    static string LOAD_DEFAULT = "Load_Default";
    private static int DEFAULT_STEPS = DEFAULT_STEP_DESCS.Length;

    public string Description
    {
        get
        {
            if(m_step < DEFAULT_STEP_DESCS.Length)
            {
                return DEFAULT_STEP_DESCS[m_step];
            }
            // Past the default steps, the current extra task's description is used, or
            // Load_Default when there is none.
            return currentTask == null ? LOAD_DEFAULT : currentTask.Description;
        }
    }

    public float Progress
    {
        get
        {
            if(m_step < DEFAULT_STEPS)
            {
                return ((float)m_step)/totalSteps;
            }
            var task = currentTask;
            if(task == null)
            {
                return ((float)m_step)/totalSteps;
            }
            // With 9 default steps and 1 extra (10 in total), at step 9 with the extra task half
            // done, progress is (9 + 0.5) / 10 = 0.95.
            return (m_step+task.Progress)/totalSteps;
        }
    }

    int totalSteps
    {
        get
        {
            return DEFAULT_STEPS + m_extraLoading.Count;
        }
    }

    int extraIndex
    {
        get
        {
            return m_step - DEFAULT_STEPS;
        }
    }

    ITask currentTask
    {
        get
        {
            int index = extraIndex;
            if (index < 0 || index >= m_extraLoading.Count)
            {
                return null;
            }
            var extraInfo = m_extraLoading[index];
            if (extraInfo == null)
            {
                return null;
            }
            return extraInfo.task;
        }
    }

    int m_step;
    List<ExtraLoadingInfo> m_extraLoading;

    public StartFightTask(IEnumerable<ExtraLoadingInfo> extras)
    {
        m_extraLoading = new List<ExtraLoadingInfo>();
        if (extras != null)
        {
            m_extraLoading.AddRange(extras);
        }
    }

    /// <summary>
    /// Each extra's onLoad runs once, when Next first moves onto that step; the step counter keeps
    /// rising even after false is returned.
    /// </summary>
    public bool Next()
    {
        m_step++;

        //start callback of extra loading task
        if (m_step >= DEFAULT_STEPS)
        {
            int index = extraIndex;
            if (index >= m_extraLoading.Count)
            {
                return false;
            }
            else
            {
                var item = m_extraLoading[index];
                if (item != null && item.onLoad != null)
                {
                    item.onLoad();
                }
            }
        }
        return true;
    }

    public override string ToString()
    {
        string result = string.Format("step:{0}, progress:{1}, desc:{2}", m_step, Progress, Description);
        return result;
    }

    public class ExtraLoadingInfo
    {
        public ITask task;
        public System.Action onLoad;   //will be called once when we call Next at the first time.
    }

}
