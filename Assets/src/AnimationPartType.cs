/// <summary>
/// Body part an animation clip plays on; None is the whole body.
/// </summary>
public enum AnimationPartType
{
    None,
}
