/*
 * Exposes the LocalisationKey string that an object uses for localisation.
 */
using Model.Localisation;

namespace PRIBEVAN.Localisation
{
    public interface ILocalised
    {
        string LocalisationKey { get; }
    }
}
