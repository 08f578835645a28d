/*
 * A modal panel that registers with Game by instance and by name and disables itself on start. It
 * cancels its active notification through the cancellation token for a given requester.
 */
using PRIBEVAN.Notifications;
using UnityEngine;

namespace PRIBEVAN {
	public class NotificationPanel : AbstractModalPanel {

		public void CancelCurrent(Object requester, System.Action<CancellationToken> onCancellation = null)
		{
			// Without an active notification, it logs an error and returns, so onCancellation is
			// never called.
			if (!HasActivateNotification)
			{
				Log.Error("There is no active notification on panel " + gameObject.name, gameObject);
				return;
			}

			CancellationToken.RequestCancellation(requester, onCancellation);
		}

        protected override void OnDisabled()
        {
            base.OnDisabled();
        }

        protected override void OnRegister()
    	{
    		base.OnRegister();
    		Game.Register(this);
    		Game.RegisterByName(this);
    	}
    
    	protected override void OnStart()
    	{
    		base.OnStart();
    		Disable();
    	}
    }
}
