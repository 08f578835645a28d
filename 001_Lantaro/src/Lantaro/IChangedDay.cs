using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro
{
    /// <summary>
    /// Implement for ChangedDay reaction
    /// </summary>
    public interface IChangedDay : ICustomMessage<string>
    {
        /// <summary>
        /// Called when day has been changed
        /// </summary>
        void ChangedDay(string dayRuleName);
    }
}
