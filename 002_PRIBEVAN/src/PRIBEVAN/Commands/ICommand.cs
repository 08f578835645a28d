namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Something that can be run.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Runs the command.
        /// </summary>
        void Run();
    }
}
