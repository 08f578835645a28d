/// <summary>
/// Contract for shifting a work room left or right, with no arguments.
/// </summary>
public interface IWorkRoom
{
    void LeftShift();
    void RightShift();
}
