// Placeholder until issue 12: the named sound effects, played when sound effects are on.

public static class PlaySound
{
    public static void PlaySFX_ButtonClick()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_ChipGain()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_CreditCountUp()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_CreditDrop()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_CreditGain()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_CrystalGain()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_DisableButton()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_DronTap()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_EnterBossFight()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_LOTTERY_GENESIS()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_SpecialUnlock()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_WindowClose()
    {
        throw new System.NotImplementedException();
    }

    public static void PlaySFX_WindowPopUp()
    {
        throw new System.NotImplementedException();
    }
}
