/*
 * Registers itself with Game. On start it calls Run, then invokes the OnMessageReceived callback
 * if one is assigned.
 */
using PRIBEVAN.Commands;
using System;

namespace PRIBEVAN
{
    public class StartHandler : AbstractHandler
    {
        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            Run();

            if(OnMessageReceived != null)
            {
                OnMessageReceived();
            }
        }

        public Action OnMessageReceived;
    }
}
