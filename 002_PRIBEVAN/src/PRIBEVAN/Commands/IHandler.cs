namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Marks a component that handles commands.
    /// </summary>
    public interface IHandler
    {
    }
}
