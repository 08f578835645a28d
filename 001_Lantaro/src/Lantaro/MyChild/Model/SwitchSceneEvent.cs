/*
 * A scene-adding event. After base handling of a ready added scene, it broadcasts a ChangedScreen
 * message naming that scene from the invoking GameObject.
 */
using Lantaro.MyChild.Model;
using Model;
using PRIBEVAN;
using PRIBEVAN.Events;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class SwitchSceneEvent : AddSceneEvent, ISwitchSceneEvent
    {
        protected override void OnAddedSceneReady(string scene)
        {
            base.OnAddedSceneReady(scene);
            //Broadcast that we are changing screen from this object
            MessengerExtensions.Broadcast<ChangedScreen>(this.InvokingBehaviour.gameObject, scene);
        }
    }
}
