/// <summary>
/// Identifies a tutorial script file (ScriptFile.fileName); the code names no member.
/// </summary>
public enum ScriptFileName
{
}
