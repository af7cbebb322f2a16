/// <summary>
/// A loading step shown by ScreenLoading: its text and its progress from 0 to 1.
/// </summary>
public interface ITask
{
    string Description { get; }
    float Progress { get; }
}
