/*
 * Tracks achievement unlock requests until they are confirmed. Unlock puts an id in
 * _unprocessedAchievements. OnUnlock removes the id once the result reports success, and ids whose
 * rule unlock returns true are appended to _unlockedAchievements. OnSetup starts two coroutines.
 * One retries pending ids one at a time, and the other compares each achievement rule with a
 * remote unlock state and queues or adopts the difference. OnAwake creates both lists, which the
 * coroutines, Unlock and OnShutdown all read. On shutdown, any id still pending is logged as an
 * error.
 */
using PRIBEVAN.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN.Achievements;


namespace PRIBEVAN.Achievements
{
    public class AchievementService : Service<AchievementService>
    {
        public const string UnprocessedAchievementsKey = "UnprocessedAchievements";

        /// <summary>
        /// Ids waiting for a successful unlock result; entries stay here across retries until
        /// OnUnlock removes them.
        /// </summary>
        List<string> _unprocessedAchievements;
		/// <summary>
		/// Ids in unlock order; only the last entry is read, through LastUnlockedAchievement.
		/// </summary>
		List<string> _unlockedAchievements;

        /// <summary>
        /// Seconds between two unlock requests in the retry loop.
        /// </summary>
        private const float RequestIntervalPeriod  = 3f;
		/// <summary>
		/// Seconds to idle when no unlock is pending.
		/// </summary>
		private const float RetryIntervalPeriod = 20f;

		//Avoid granular slowdown due each yield instruction : http://stackoverflow.com/a/16146325/1929811
		private static readonly WaitForSeconds s_retryInterval = new WaitForSeconds(RetryIntervalPeriod);
		private static readonly WaitForSeconds s_requestInterval = new WaitForSeconds(RequestIntervalPeriod);

		/// <summary>
		/// Return if the achievement is unlocked
		/// </summary>
		/// <param name="id">achievement id</param>
		/// <returns></returns>
		public bool IsUnlocked(string id)
        {
            var achievement = GameRules<FrameworkRules>.Get<IAchievement>(id, false);
            return achievement.IsUnlocked;
        }

		/// <summary>
		/// Reads the last index, the latest id added this session. It throws if nothing has been
		/// unlocked yet.
		/// </summary>
		public IAchievement LastUnlockedAchievement
		{
			get
			{
				// The newest id is at the end: with three unlocks, Count is 3 and index 2 is read.
				var id = _unlockedAchievements[_unlockedAchievements.Count - 1];
                return GameRules<FrameworkRules>.Get<IAchievement>(id, false);
            }
		}

		public static IAchievement GetLastUnlockedAchievement()
		{
			return Instance.LastUnlockedAchievement;
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			_unprocessedAchievements = new List<string>();
			_unlockedAchievements = new List<string>();
			
		}

		protected override void OnSetup()
		{
			base.OnSetup();
            // Both coroutines run on this service's MonoBehaviour, so they stop if its GameObject
            // is disabled or destroyed.
            StartCoroutine(UnlockUnprocessedAchievements());
            StartCoroutine(SynchWithCloud());
		}

		IEnumerator UnlockUnprocessedAchievements()
		{
			while(true)
            {
				// With nothing pending the loop waits 20 seconds. It then iterates an empty array
				// and checks again.
				if (_unprocessedAchievements.Count == 0)
					yield return s_retryInterval;

	            // Iterating a snapshot matters because Unlock and OnUnlock change the list during
	            // the loop, and changing a List inside foreach would throw
	            // InvalidOperationException.
	            foreach(var achievement in _unprocessedAchievements.ToArray())
	            {
		            Unlock(achievement);

					// Requests are spaced 3 seconds apart, so five pending ids take about 15
					// seconds to resend.
					yield return s_requestInterval;
	            }
           }

        }

        IEnumerator SynchWithCloud()
        {
            var rules = GameRules<FrameworkRules>.GetAs<IAchievement, Achievement>(true);
            foreach (var rule in rules)
            { 
                // Only rules whose local IsUnlocked differs from this remote value are passed to
                // RepairCloud.
                var isUnlockedRemotely = false;
                if (rule.IsUnlocked != isUnlockedRemotely)
                    RepairCloud(rule, isUnlockedRemotely);

                // Unity treats a yielded int like null and resumes on the next frame, so one rule
                // is checked per frame.
                yield return 2;
            }
        }

        /// <summary>
        /// Resolves a mismatch. If the local copy is unlocked and the remote one is not, the id is
        /// queued for resending. If the remote copy is unlocked and the local one is not, the
        /// remote state is adopted locally.
        /// </summary>
        private void RepairCloud(Achievement rule, bool remoteValue)
        {
            if (rule.IsUnlocked && !remoteValue)
            {
                _unprocessedAchievements.Add(rule.Name);
            }
            else if (!rule.IsUnlocked && remoteValue)
            {
                rule.IsUnlocked = true;
                SaveLocally();
            }
        }

        private void SaveLocally()
        {
            throw new NotImplementedException("Profile saving of achievements is not implemented yet");
        }

            
        public bool Unlock(string id)
		{
            var rule = GameRules<FrameworkRules>.GetAs<IAchievement,Achievement>(id, true);

            // The id is marked pending before the rule is asked to unlock, so a failure leaves it
            // for the retry coroutine.
            _unprocessedAchievements.AddOrUpdate(id);

            // Only a true result from the rule records the id as the latest unlocked achievement.
            if (rule.Unlock(OnUnlock))
            {
                _unlockedAchievements.Add(id);
            }

            SaveLocally();
            return true;
        }

	    /// <summary>
	    /// Callback from the rule. A failed result leaves the id pending so
	    /// UnlockUnprocessedAchievements tries again.
	    /// </summary>
	    private void OnUnlock(IAchievement achievement, bool result)
	    {
		    if(result) {
			    _unprocessedAchievements.Remove(achievement.Name);
		    }
	    }

	    public override void OnShutdown()
		{
			// Anything still pending at shutdown was never confirmed, and it is reported as one
			// comma-separated log line.
			if(_unprocessedAchievements.Count != 0)
            {
				Log.Error("Achievement", "Found previously unlocked achievements have not been saved remotely: " + string.Join(", ", _unprocessedAchievements.ToArray()));
			}
		}
    }
}
