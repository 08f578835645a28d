using PRIBEVAN.Localisation;

namespace Model.Localisation
{
    /// <summary>
    /// Not the same type as PRIBEVAN.Storage.INamed, though both have the same name.
    /// </summary>
    public interface INamed
    {
        /// <summary>
        /// Short name property for localisation data.
        /// </summary>
        string N { get; set; }
    }
}
