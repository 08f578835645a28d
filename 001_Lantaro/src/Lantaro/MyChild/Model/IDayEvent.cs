/*
 * Game event carrying a settable DayIncrementer count.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    public interface IDayEvent : IGameEvent
    {
        int DayIncrementer { get; set; }
    }
}
