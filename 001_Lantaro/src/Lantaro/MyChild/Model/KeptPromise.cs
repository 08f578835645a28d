/*
 * A promise event with no logic; Promise reads its invocation count as the kept total.
 */
using Model;
using PRIBEVAN.Events;

namespace Lantaro.MyChild.Model
{
    public class KeptPromise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
    {
    }
}
