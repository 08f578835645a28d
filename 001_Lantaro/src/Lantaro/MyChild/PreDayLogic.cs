/*
 * Runs the end-of-day transition as a coroutine. It may award a birthday achievement for the day
 * just played, and on a chapter's last day it may set a Steam achievement. It then plays the
 * chapter summary, after which it either shows the completed-game panel and stops, or records the
 * next chapter's name. Next it shows the save screen, advances the date between tween events and
 * resets leftover child state. It autosaves, plus a chapter save if the chapter changed, then
 * calls the callback and waits for TweenDay2Day.HasStarted before hiding the save screen and
 * loading mandatory activities.
 */
namespace Lantaro.MyChild
{
    using System;
    using System.Collections;
    using System.Linq;
    using PRIBEVAN;
    using PRIBEVAN.Commands;
    using PRIBEVAN.GameTime;
    using Lantaro.MyChild.Model;
    using UnityEngine;
    using Debug = UnityEngine.Debug;

    public class PreDayLogic : CoroutineBehaviour
    {
        [SerializeField]
        private ChapterSummaryPanel _chapterSummaryPanel;

        [SerializeField]
        private AbstractPanel _completedGamePanel;

        /// <summary>
        /// Found by _saveScreenPanelName on the first Run that needs it, then kept for later runs.
        /// </summary>
        private AbstractPanel _saveScreenPanel;

        [SerializeField]
        private string _saveScreenPanelName = "Savescreen";

       

        /// <summary>
        /// Cancel, Pause and Resume do nothing here; all the work is in Run.
        /// </summary>
        public override void Cancel()
        {
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }

        public override IEnumerator Run(Action callback)
        {

            // An activity still running at day end is only logged; the day change carries on
            // anyway.
            if (ActivityService.IsRunningActivity())
            {
                Log.Error("Ending day, but still running activity: " + Singleton<ActivityService>.Instance.GetCurrentMandatoryActivity(), this);
            }

            // Day still holds the day just finished at this point. nextDay is read from
            // GameTimeService before UpdateDate moves the date.
            var lastDay = GlobalProperties.Get<int>("Day");
            Debug.LogError("LastDay  : " + lastDay);
            CheckAchievement.Instance.BrithdayAchievement(lastDay);

            var nextDay = Singleton<GameTimeService>.Instance.GetNextDay();

            // Seeds Chapter with the first rule chapter when it is unset, so the named lookup
            // below always has a name to use.
            var chapterName = GlobalProperties.Get<string>("Chapter", null);
            if (string.IsNullOrEmpty(chapterName))
            {
                var firstChapter = GameRules<MyChildRules>.Get<Chapter>().First().Name;
                GlobalProperties.Set("Chapter", firstChapter);
                chapterName = firstChapter;
            }

            var currentChapter = GameRules<MyChildRules>.Get<Chapter>(chapterName);
            // Chapter-end Steam achievements exist only for these five chapter names; any other
            // name awards none.
            if(currentChapter.EndDay == lastDay)
            {

                Debug.LogError("当前章节  : " + currentChapter.Name);

                switch (currentChapter.Name)
                {
                    case "FirstChapter":
                        SteamAchievements.Instance.setAchievement("Acco1");
                        Debug.LogError(currentChapter.Name+"成就达成!!!!!!!!!!!!!!!");
                        break;
                    case "SecondChapter":
                        SteamAchievements.Instance.setAchievement("Acco2");
                        Debug.LogError(currentChapter.Name + "成就达成!!!!!!!!!!!!!!!");
                        break;
                    case "ThirdChapter":
                        SteamAchievements.Instance.setAchievement("Acco3");
                        Debug.LogError(currentChapter.Name + "成就达成!!!!!!!!!!!!!!!");
                        break;
                    case "FourthChapter":
                        SteamAchievements.Instance.setAchievement("Acco4");
                        Debug.LogError(currentChapter.Name + "成就达成!!!!!!!!!!!!!!!");
                        break;
                    case "FifthChapter":
                        SteamAchievements.Instance.setAchievement("Acco5");
                        Debug.LogError(currentChapter.Name + "成就达成!!!!!!!!!!!!!!!");
                        break;
                    default:
                        break;

                }


            }
         
            var newChapter = string.Empty;

            // Same test as above: the day just played is the current chapter's EndDay.
            if (currentChapter.EndDay == lastDay)
            {
                
                GameEventService.Fire("UIPanel/HideBottomPanel", this);
                // The summary is cleared before its end sequence runs. After the sequence, Run
                // waits one frame at a time until IsOpen turns false.
                _chapterSummaryPanel.Clear();
                yield return _chapterSummaryPanel.RunChapterEndSequence(currentChapter);
                while (_chapterSummaryPanel.IsOpen)
                {
                    yield return null;
                }

                // Looks for the chapter whose range includes nextDay; a null result means no
                // chapter follows.
                var nextChapterRule = GameRules<MyChildRules>.Get<Chapter>().Find(c => c.Includes(nextDay));
                if (nextChapterRule == null)
                {
                    // No more chapters left, determine end result of playthrough:
                    var hasCompletedGame = true;

                    if (hasCompletedGame)
                    {
                        // On completion, auto-saves are pruned and the completed panel is shown.
                        // Run then ends after TransitionSpeed seconds, without advancing the date
                        // or calling callback.
                        Partner.SaveManifest.PruneAutoSaves();
                        _completedGamePanel.SetEnabled(true);

                        yield return new WaitForSeconds(this._chapterSummaryPanel.TransitionSpeed);

                        yield break;
                    }
                }
                else
                {
                    // A non-empty newChapter later triggers ChapterSaving, which runs after the
                    // autosave.
                    newChapter = nextChapterRule.Name;
                }

                GameEventService.Fire("UIPanel/ShowBottomPanel", this);
            }
            else
            {
                // On a non-final day, a day already past EndDay is logged as out of sync, but the
                // run continues.
                Log.ErrorIf("Day", lastDay > currentChapter.EndDay, "Day '" + lastDay + "' was ahead of current chapter: " + currentChapter + ". The chapter should have finished before and is out of synch", this);
            }

            if (_saveScreenPanel == null)
            {
                _saveScreenPanel = Game.Find<AbstractNamedPanel>(_saveScreenPanelName);
            }

            if (_saveScreenPanel != null)
            {
                _saveScreenPanel.EnableInstant();
            }
            else
            {
                // When no panel is found, the error names the closest existing panel name to help
                // spot a mistyped _saveScreenPanelName.
                var closeMatch = RuleUtil.FindClosestMatch(_saveScreenPanelName, Game.FindAll<AbstractNamedPanel>().GetNames());
                Log.Error("PreDayLogic", "No Panel named '" + _saveScreenPanelName + "' found, closest match is '" + closeMatch + "'");
            }

            // The date update sits between the DuringTween and AfterTween events, with a one-frame
            // yield before and after it.
            GameEventService.Fire("GlobalEvent/Time/DayChangeDuringTween", this);

            yield return null;

            Singleton<GameTimeService>.Instance.UpdateDate(nextDay, true, false);

            yield return null;

            GameEventService.Fire("GlobalEvent/Time/DayChangeAfterTween", this);

            // The child is reset to Available for the new day.
            GlobalProperties.Set("ChildAwayState", AwayState.Available);
            yield return null;

            // A non-Normal interaction state at day end is logged and forced back to Normal.
            var childState = GlobalProperties.Get("ChildInteractionState", InteractionState.Normal);
            if (childState != InteractionState.Normal)
            {
                Log.Error("State", "Child was not in the correct state at the end of the day for some reason, was sleeping: " + childState, this);
                GlobalProperties.Set("ChildInteractionState", InteractionState.Normal);
            }

            // A leftover Sleeping mood is replaced with the character's gradual mood for its
            // current state. The ChildInteractionState listeners are then pulsed after the change.
            var childExpression = GlobalProperties.Get("Mood", Mood.Blank);
            if (childExpression == Mood.Sleeping)
            {
                var newExpression = Game.Find<Character>().GetGradualMoodOfCurrentState();
                Log.Error("State", "Child expression was not in the correct state at the end of the day for some reason, had sleeping expression. Setting it to: " + newExpression, this);
                GlobalProperties.Set("Mood", newExpression);
                GlobalProperties.Instance["ChildInteractionState"].PulseListeners();
            }

            // IsBeatUp is cleared at each day change.
            if (GlobalProperties.Get<bool>("IsBeatUp"))
            {
                GlobalProperties.Set("IsBeatUp", false);
            }

            // A Drowsy mood is only logged here; it is left unchanged.
            if (GlobalProperties.Get("Mood", Mood.Blank) == Mood.Drowsy)
            {
                Log.Error("Mood is drowsy true at during day change to: " + nextDay + " this will stop buffs from changing his expression", this);
            }

            // The autosave always runs before the chapter save, and each is awaited in turn.
            yield return Game.Find<SceneLoader>().StartAutosave();

            if (!string.IsNullOrEmpty(newChapter))
            {
                yield return Game.Find<SceneLoader>().ChapterSaving(newChapter);
            }

            // HasStarted is cleared before the event fires and before callback runs. The wait
            // below therefore resumes only once HasStarted is set to true after this point.
            TweenDay2Day.HasStarted = false;
            GameEventService.Fire("GlobalEvent/Time/DayChangeBeforeTween", this);
            
            callback();
            yield return new WaitUntil(() =>
            {
                var t = true;
                return TweenDay2Day.HasStarted == t;
            });

            // The save screen stays up until the tween has started. Mandatory activities for the
            // new day load only after that.
            if (_saveScreenPanel != null)
            {
                _saveScreenPanel.DisableInstant();
            }

            Singleton<ActivityService>.Instance.LoadMandatoryActivities();
        }

    }

}
