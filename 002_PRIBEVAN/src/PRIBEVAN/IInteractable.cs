namespace PRIBEVAN
{
    /// <summary>
    /// Represents a behaviour which is interactable, as opposed to being a child element
    /// of a mesh (e.g. submesh). 
    /// </summary>
    public interface IInteractable
    {
        /// <summary>
        /// True when the implementer currently accepts interaction.
        /// </summary>
        bool IsInteractable();
    }
}
