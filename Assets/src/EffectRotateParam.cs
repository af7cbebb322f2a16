using UnityEngine;

/// <summary>
/// A rotation applied to an effect's root: Transform.Rotate(axis, degrees, relativeTo).
/// </summary>
public class EffectRotateParam
{
    public Vector3 axis;
    public float degrees;
    public Space relativeTo;
}
