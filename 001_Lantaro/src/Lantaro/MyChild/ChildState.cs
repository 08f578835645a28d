using PRIBEVAN.Storage;
using Model;

namespace Lantaro.MyChild
{
    /// <summary>
    /// A named state of the child that panels could be shown for; only its name is used.
    /// </summary>
    [DataModel]
    public class ChildState : AbstractRule
    {
    }
}
