using PRIBEVAN.Storage;
using Model;

namespace Lantaro.MyChild
{
    /// <summary>
    /// A place the player can go to, or a group of such places, that can be locked and unlocked.
    /// </summary>
    [DataModel]
    public interface INavigation : IStorage, INamed, ILockable
    {
    }
}
