using PRIBEVAN;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// A plain observable game event (BasicEvent).
    /// </summary>
    public interface IBasicEvent : IObserveableGameEvent<IBasicEvent>
    {
    }

    /// <summary>
    /// The promise events: Promise, KeptPromise and BrokenPromise.
    /// </summary>
    public interface IPromiseEvent : IObserveableGameEvent<IPromiseEvent>
    {
    }

    /// <summary>
    /// An added scene that becomes the screen once it is ready.
    /// </summary>
    public interface ISwitchSceneEvent : IAddSceneEvent
    {
    }

    /// <summary>
    /// A named day.
    /// </summary>
    public interface IDay : IStorage, INamed, IProcess
    {
    }

    /// <summary>
    /// A store of game items.
    /// </summary>
    public interface IGameInventory : IStorage, INamed, IProcess
    {
    }
}
