/*
 * Runs a panel that shows modal notifications one at a time from a priority queue. Callers queue a
 * type name and a content rule name, and an entry already queued or currently showing is dropped.
 * Each frame, once the game is loaded, the interval has elapsed and CanProcess allows it, Update
 * dequeues an entry when nothing is active. It then looks up the entry's config, enables the
 * panel, fires the appeared event and starts the config's ShowNotification coroutine with Complete
 * as its callback and a fresh CancellationToken. Complete or Cancelled fire the completed event
 * and disable the panel, and OnDisabled clears the active state so the next entry can run.
 */
using PRIBEVAN.Sorting;
using PRIBEVAN.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN.Notifications
{
	/// <summary>
	/// Supports queuing of ModalNotifications.
	/// Configurable time between receipts
	/// </summary>
	public abstract class AbstractModalPanel : AbstractNamedPanel
		{
			[SerializeField]
			bool _ignoringWaitTime = false;
			public bool IgnoringWaitTime => _ignoringWaitTime;

			/// <summary>
			/// The notification currently dequeued for display; it stays set until OnDisabled
			/// clears it, and IsQueued reports it as still queued.
			/// </summary>
			ModalNotification next;
			public ModalNotification NextNotification => next;
			[SerializeField]
			protected NotificationAppeared _onNotificationAppeared;
			[SerializeField]
			protected NotificationCompleted _onNotificationCompleted;

			/// <summary>
			/// A new token is made for each notification shown and is nulled in OnDisabled, so
			/// TryCancel returns false while nothing is showing.
			/// </summary>
			protected CancellationToken CancellationToken { get; private set; }

			/// <summary>
			/// A way to cancel the active notification from an object who "Owns" the cancelation.
			/// </summary>
			/// <returns><c>true</c>, if cancel was requested, <c>false</c> otherwise.</returns>
			/// <param name="requester">The owner of the Cancelation object/handler.</param>
			public bool TryCancel(UnityEngine.Object requester, Action<CancellationToken> onCancelled)
				{
					if (CancellationToken == null)
					{
						return false;
					}
					CancellationToken.RequestCancellation(requester, onCancelled);
					return true;
				}

			/// <summary>
			/// Set when a notification starts showing and cleared in OnDisabled; while it is true
			/// Update dequeues nothing.
			/// </summary>
			public bool HasActivateNotification { get; private set; }

			protected virtual float NotificationInterval { get { return 0.25f; } }

			PriorityQueue<ModalNotification> _notifications;
			PriorityQueue<ModalNotification> Notifications
				{
					get
					{
						if (_notifications == null)
						{
							_notifications = new PriorityQueue<ModalNotification>();
						}
						return _notifications;
					}
				}

			protected override void OnRegister()
				{
					base.OnRegister();
					// Registers the panel with Game both by type and by name, so it can be found
					// by name.
					Game.Register(this);
					Game.RegisterByName(this);
				}

			public void AddNotificationCompletedListener(UnityAction<INotificationConfig> callback)
				{
					if (_onNotificationCompleted == null)
					{
						_onNotificationCompleted = new NotificationCompleted();
					}
					// Removing first keeps a callback from being added twice when it is registered
					// repeatedly.
					RemoveNotificationCompletedListener(callback);
					_onNotificationCompleted.AddListener(callback);
				}

			public void RemoveNotificationCompletedListener(UnityAction<INotificationConfig> callback)
				{
					_onNotificationCompleted.RemoveListener(callback);
				}

			public void AddNotificationAppearedListener(UnityAction<INotificationConfig> callback)
				{
					if (_onNotificationAppeared == null)
					{
						_onNotificationAppeared = new NotificationAppeared();
					}
					RemoveNotificationAppearedListener(callback);
					_onNotificationAppeared.AddListener(callback);
				}

			public void RemoveNotificationAppearedListener(UnityAction<INotificationConfig> callback)
				{
					_onNotificationAppeared.RemoveListener(callback);
				}


			public void QueueNotification<TNotification>(string dataRuleName) where TNotification : INotificationConfig, new()
				{

					var type = typeof(TNotification);
					QueueNotification(type.Name, dataRuleName);
				}

			public void QueueNotification(string notificationTypeName, string notificationName)
				{
					// Normalising here means the stored entry and the duplicate check both use the
					// suffixed type name.
					notificationTypeName = Notification.GetRuleTypeName(notificationTypeName);
					ModalNotification notif = new ModalNotification(notificationTypeName, notificationName);
					// An entry with the same type and content rule that is already queued or
					// showing is dropped.
					if (!IsQueued(notif))
						Notifications.Enqueue(notif);


				}

			public bool IsQueued<TNotification>(string notificationRule) where TNotification : INotificationConfig, new()
				{
					var type = typeof(TNotification);
					return IsQueued(type.Name, notificationRule);
				}

			public bool IsQueued(string notificationType, string notificationRule)
				{
					// Normalised like QueueNotification, so "Tutorial" matches a queued
					// "TutorialNotification".
					notificationType = Notification.GetRuleTypeName(notificationType);
					var notif = Notifications.ToList();
					// The active notification counts as queued, so callers polling this see true
					// until OnDisabled clears next.
					if (next != null && notificationType.EqualsInvariant(next.NotificationTypeRuleName) && notificationRule.EqualsInvariant(next.ContentRuleName)) { return true; }

					foreach (var n in notif)
						{
							if (notificationType.EqualsInvariant(n.NotificationTypeRuleName) && notificationRule.EqualsInvariant(n.ContentRuleName)) { return true; }
						}
					return false;
				}

			public bool IsQueued(ModalNotification notification)
				{

					return IsQueued(notification.NotificationTypeRuleName, notification.ContentRuleName);
				}


			float _counter;
			void Update()
				{
					if (!this.IsGameLoaded)
						return;
					// Frame time accumulates until it reaches NotificationInterval (0.25 seconds
					// by default) before any dequeue is attempted.
					if (_counter < NotificationInterval)
						{
							_counter += Time.deltaTime;
							return;
						}
					if (!this.CanProcess())
						return;

					if (!HasActivateNotification)
						{
							if (this.Notifications.Count > 0)
								{
									// Dequeued before the config lookup; when no config exists the
									// error is logged and the entry is not put back.
									next = this.Notifications.Dequeue();

									var config = GameRules<FrameworkRules>.Get<INotificationConfig>(next.NotificationTypeRuleName, false);
									if (config != null)
										{
											HasActivateNotification = true;
											// Cancelled runs when this token is cancelled, and the
											// same token is handed to the coroutine.
											CancellationToken = new CancellationToken(this);
											CancellationToken.RegisterToCancelled(Cancelled);
											this.Appear(next);
											if (_onNotificationAppeared != null)
												_onNotificationAppeared.Invoke(config);
											// The config's coroutine drives the display and calls
											// Complete when it is done.
											this.StartCoroutine(config.ShowNotification(this, next.ContentRuleName, this.Complete, this.CancellationToken));
										}
									else
										{

											Log.Error("Notification", "No notification to show '" + next.ContentRuleName + "' of type '" + next.NotificationTypeRuleName + "'");
										}
								}

						}
				}

			protected virtual bool CanProcess()
				{
					return true;
				}

			protected virtual void Appear(ModalNotification notification)
				{
					this.Enable();
				}

			protected virtual void Disappear(ModalNotification notification)
				{

				}

			protected virtual void Complete(INotificationConfig notification)
				{
					if (_onNotificationCompleted != null)
						_onNotificationCompleted.Invoke(notification);
					this.Disable();
				}

			protected virtual void Cancelled(CancellationToken token)
				{
					var notification = GameRules<FrameworkRules>.Get<INotificationConfig>(next.NotificationTypeRuleName, false);
					if (_onNotificationCompleted != null)
						_onNotificationCompleted.Invoke(notification);
					this.Disable();
				}

			protected override void OnDisabled()
				{
					base.OnDisabled();
					// Clearing this lets Update start the next queued entry on a later frame.
					HasActivateNotification = false;
					CancellationToken = null;
					if (next != null)
						{
							// next is nulled before Disappear runs, so an override gets the entry
							// through its argument and IsQueued no longer reports it.
							var old = next;
							next = null;
							Disappear(old);
						}
				}

		}
}
