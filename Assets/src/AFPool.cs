/*
 * Keeps a wrapping cursor over a shared, uncopied list of AFPrototype objects.
 */
using System.Collections.Generic;

public class AFPool
{
    private List<AFPrototype> m_fxList;
    private int m_index;

    public AFPool(List<AFPrototype> fxList)
    {
        m_fxList = fxList;
        m_index = 0;
    }

    public void ToNext()
    {
        // Wraps at the end: with 3 items, index 2 steps to 0. With an empty list the index stays
        // 0.
        m_index++;
        if (m_index >= m_fxList.Count)
        {
            m_index = 0;
        }
    }

    public void ToPrev()
    {
        // Wraps at the start: with 3 items, index 0 steps to 2. With an empty list the index
        // becomes -1, which Current turns into null.
        m_index--;
        if (m_index < 0)
        {
            m_index = m_fxList.Count - 1;
        }
    }

    public AFPrototype Current()
    {
        if (m_index < 0 || m_index >= m_fxList.Count)
        {
            return null;
        }
        return m_fxList[m_index];
    }

    public int Index
    {
        get
        {
            return m_index;
        }
    }

    public int Count
    {
        get
        {
            return m_fxList.Count;
        }
    }
}
