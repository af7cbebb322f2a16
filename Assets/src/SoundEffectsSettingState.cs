/// <summary>
/// Holds one static flag for whether sound effects are on.
/// </summary>
public class SoundEffectsSettingState : UnityEngine.MonoBehaviour
{

    public static bool soundEffectsOn;
}
