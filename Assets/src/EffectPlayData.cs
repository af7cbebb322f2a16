/// <summary>
/// How one effect is played: its layer (-1 = the target's layer), scene, speed and rotation.
/// </summary>
public class EffectPlayData
{
    public int layer;
    public EffectScene scene;
    public float speedRate;
    public EffectRotateParam rotateParam;
}
