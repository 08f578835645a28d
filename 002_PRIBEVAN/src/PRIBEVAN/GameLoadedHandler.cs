using System;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Used by Triggers to provide rough modularity to what can happen when the Trigger does something.
    /// For instance, it can emit a broadcast when the game has been loaded. Then onObjectEntered can be 
    /// used until game loaded actually has been fired!
    /// </summary>
    public class GameLoadedHandler : AbstractHandler
    {
        public Action OnMessageReceived;

        /// <summary>
        /// Registering with Game is what causes OnGameLoaded to be called.
        /// </summary>
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            Run();

            if (OnMessageReceived != null)
            {
                OnMessageReceived();
            }
        }
    }
}
