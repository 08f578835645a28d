using Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// This is a simple implementation on how we can use the systems available to create a new event that accomplish our needs
    /// </summary>
    public class ChangeSceneEventSimple : ObserveableGameEvent<IChangeSceneEvent>, IChangeSceneEvent
    {
        //Name of the scene we need to change to
        public string SceneName { get; private set; }
    }
}
