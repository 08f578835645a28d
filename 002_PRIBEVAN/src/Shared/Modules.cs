/*
 * Root folder name for module paths, and an empty base for module classes.
 */
namespace Shared
{
    public class Modules
    {
        public const string RootFolder = "Modules";
    }

    public abstract class Module
    {
    }
}
