/*
 * A promise event with no logic; Promise reads its invocation count as the broken total.
 */
using Model;
using PRIBEVAN.Events;

namespace Lantaro.MyChild.Model
{
    public class BrokenPromise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
    {
    }
}
