// Placeholder until issue 13: the grid that lays out the buff items.
using System;

public class UIGridForBuff : UIGrid
{
    public override void Reposition()
    {
        throw new NotImplementedException();
    }
}
