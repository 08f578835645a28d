/*
 * Links a panel owner to its cancellation. Requesters add themselves and an optional callback,
 * which sets the request flag. Cancel later invokes every registered callback with this token.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Notifications
{
    public class CancellationToken
    {
        private Action<CancellationToken> OnCancelled;

        public CancellationToken(AbstractPanel owner)
        {
            Owner = owner;
            Requesters = new List<UnityEngine.Object>();
        }

        public AbstractPanel Owner { get; private set; }
        public List<UnityEngine.Object> Requesters { get; private set; }

        public bool IsRequestingCancellation { get; private set; }

        /// <summary>
        /// When no callback is registered, this logs an error against the owner and returns without
        /// cancelling.
        /// </summary>
        public void Cancel()
        {
            if (OnCancelled == null)
            {
                Log.Error("No handling by '" + Owner.name + "' for cancelling!", Owner);
                return;
            }

            OnCancelled(this);
        }

        public void RegisterToCancelled(Action<CancellationToken> onCancellation)
        {
            if (onCancellation == null)
            {
                Log.Error("Register", "Callback is null");
            }

            // Removing before adding keeps a callback from being registered twice, so Cancel
            // invokes it only once.
            OnCancelled -= onCancellation;
            OnCancelled += onCancellation;
        }

        public void DeregisterToCancelled(Action<CancellationToken> onCancellation)
        {
            OnCancelled -= onCancellation;
        }

        /// <summary>
        /// Sets IsRequestingCancellation, and nothing in this class clears it again.
        /// </summary>
        public void RequestCancellation(UnityEngine.Object requester, Action<CancellationToken> onCancellation = null)
        {
            RegisterToCancelled(onCancellation);
            Requesters.AddOrUpdate(requester);
            IsRequestingCancellation = true;
        }
    }
}
