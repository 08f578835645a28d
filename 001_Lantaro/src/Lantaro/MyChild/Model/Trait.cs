/*
 * A trait is a rule that carries influences on character modes and runs macros when it starts and
 * when it ends. Two factories build it: one persistent with the maximum duration, one with a given
 * duration. Start records the game day and time-of-day portion, then creates a ProgressTracker
 * whose completion calls Expire. Expire clears the flags, runs the finish macros, notifies
 * OnCompletedOrStopped and drops the tracker. Progress copies the tracker's elapsed days into
 * TimeActive, and Stop ends the trait early through the same Expire path.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    [global::Model.DataModel]

	public class Trait : PRIBEVAN.Storage.AbstractRule, ITrait
	{
		readonly string _toStringFormat = "Name: {0}\nDuration: {1}\nIsPersistent: {2}\nElapsed: {3}\n" +
										  "IsActive: {4}\nInfluences: \n{5}";

		[JsonProperty] public int DayApplied { get; private set; }
		/// <summary>
		/// The time-of-day portion from ProgressTracker.GetTimeOfDayPercentage, from 0 for Morning
		/// to 1 for Night.
		/// </summary>
		[JsonProperty] public float DayAppledPeriod { get; private set; }
		
        public float Duration { get; protected set; }

        /// <summary>
        /// Persistent traits get this duration, yet their GetProgress still reports 0.
        /// </summary>
        public const float MaxDuration = 1000;

        [JsonProperty]
        public EndsAfter EndsAfter { get; private set; }

        /// <summary>
        /// Changed only by Progress(), and reset to zero by a fresh Start.
        /// </summary>
        public float TimeActive { get; private set; }

        public List<TraitInfluencer> Influences { get; private set; }

        public List<CharacterMode> DisabledIn { get; private set; }

        [JsonIgnore]
        public System.Action<Trait> OnCompletedOrStopped;
        
        [JsonProperty("OnStart")]
        List<string> _onStartMacros { get; set; }

        [JsonProperty("OnFinish")]
        List<string> _onFinishMacros { get; set; }

        [JsonIgnore]
        public ProgressTracker ProgressTracker { get; private set; }

        /// <summary>
        /// Creates a trait that lasts until it is stopped
        /// </summary>
        /// <param name="name"></param>
        /// <returns>A persistant trait</returns>
        public static Trait Create(string name, EndsAfter endsAfter, bool isApplied, List<string> labels, List<TraitInfluencer> influences, List<CharacterMode> disabledIn, List<string> onStartMacros, List<string> onFinishMacros)
		{
			var trait = new Trait();
            trait.Name = name;
            trait.IsApplied = isApplied;
            trait.IsPersistent = true;
            trait.Duration = MaxDuration;
            trait.EndsAfter = endsAfter;
            trait._labels = labels;
            trait.Influences = influences;
            trait.DisabledIn = disabledIn;

            trait._onStartMacros = new List<string>();
            trait._onFinishMacros = new List<string>();
            // Macro lines are trimmed so that RunMacros splits a clean name off at the first
            // space; a null macro list throws here.
            foreach(var macro in onStartMacros)
            {
                trait._onStartMacros.Add(macro.Trim());
            }

            foreach(var macro in onFinishMacros)
            {
                trait._onFinishMacros.Add(macro.Trim());
            }

			return trait;
		}

		/// <summary>
		/// Timed form: Duration is taken as given and IsPersistent is false, so the trait expires
		/// once its tracker reaches that many days.
		/// </summary>
		public static Trait Create(string name,
								   float duration,
								   EndsAfter endsAfter,
								   bool isApplied,
								   List<string> labels,
								   List<TraitInfluencer> influences,
								   List<CharacterMode> disabledIn,
                                   List<string> onStartMacros,
                                   List<string> onFinishMacros)
		{
			var trait = new Trait();
			trait.Name = name;
			trait.Duration = duration;
			trait.IsApplied = isApplied;
			trait.IsPersistent = false;
			trait._labels = labels;
			trait.Influences = influences;
            trait.DisabledIn = disabledIn;
            trait.EndsAfter = endsAfter;
            trait._onStartMacros = new List<string>();
            trait._onFinishMacros = new List<string>();
            // Trimmed the same way as in the persistent factory.
            foreach(var macro in onStartMacros)
            {
                trait._onStartMacros.Add(macro.Trim());
            }

            foreach(var macro in onFinishMacros)
            {
                trait._onFinishMacros.Add(macro.Trim());
            }
			return trait;
		}

		public bool IsApplied { get; private set; }

		public bool IsPersistent { get; private set; }

		[JsonProperty]
		public bool HasExpired { get; private set; }

		[JsonProperty("Labels")]
		protected List<string> _labels { get; set; }

		[JsonIgnore]
		public IEnumerable<string> Labels => _labels;

		public IEnumerable<string> OnStartMacros => _onStartMacros;
		public IEnumerable<string> OnFinishMacros => _onFinishMacros;
        public bool IsActive { get; private set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            // Null lists become empty, so FindInfluence and OnPostProcess can iterate them without
            // null checks.
            if(DisabledIn == null)
                DisabledIn = new List<CharacterMode>();

            if(Influences == null)
                Influences = new List<TraitInfluencer>();
        }

        public float GetTimeRemaining()
		{
			return Duration - TimeActive;
		}

		public string GetTimeRemainingString()
		{
			return GetTimeRemaining() + "d / " + Duration + "d (" + GetProgress() * 100 + "%)";
		}

		/// <summary>
		/// Example: Duration 4 with 2 elapsed days gives 0.5. Persistent traits report 0 and
		/// expired ones report 1 before the tracker is consulted.
		/// </summary>
		public virtual float GetProgress()
		{
			if (IsPersistent) return 0.0f;
			if (HasExpired) return 1.0f;
            if (ProgressTracker == null)
            {
                Log.Error("Buff", "Buff has no progress tracker: " + Name);
                return 0.0f;
            }
			
			return ProgressTracker.GetProgress();
		}

		protected override void OnProcess()
		{
			base.OnProcess();

			if (_onStartMacros == null) _onStartMacros = new List<string>();
			if (_onFinishMacros == null) _onFinishMacros = new List<string>();
		}

		protected override void OnPostProcess()
		{
			base.OnPostProcess();

			foreach (var influence in Influences)
			{
				influence.PostProcess();
			}
		}

		/// <summary>
		/// TimeActive lags the tracker until this runs; after Expire the tracker is null, but the
		/// HasExpired check returns first.
		/// </summary>
		public void Progress()
		{
			if (HasExpired) return;
            if(ProgressTracker == null)
            {
                Log.ErrorOnce("Trait", Name + ":Progress()", $"Trait {Name} has no ProgressTracker");
                return;
            }
			TimeActive = ProgressTracker.Elapsed;
		}

		public void Start(bool isRestart = false)
		{
			// A plain Start on an applied trait does nothing. A restart keeps TimeActive,
			// DayApplied and DayAppledPeriod, so the new tracker measures from the first
			// application.
			if (!isRestart && IsApplied) return;

			HasExpired = false;
			IsApplied = true;

			if (!isRestart)
			{
				TimeActive = 0;
				DayApplied = Singleton<GameTimeService>.Instance.Day;
				DayAppledPeriod = ProgressTracker.GetTimeOfDayPercentage(Singleton<GameTimeService>.Instance.PeriodOfDay);
			}
			
			// The tracker computes elapsed time while it is being built, so if Duration is already
			// reached, Expire runs inside this constructor call.
			ProgressTracker = new ProgressTracker(Duration, TimeActive, DayApplied, DayAppledPeriod, Expire);
			
			Enable();

			// A restart does not repeat the start macros.
			if (!isRestart) RunMacros(OnStartMacros);
		}

		public void Stop()
		{
			Expire();
		}

		public void Enable()
		{
			if (IsActive) return;
			IsActive = true;
		}

		public void Disable()
		{
			if (!IsActive) return;
			IsActive = false;
		}

		/// <summary>
		/// The HasExpired check means a Stop and a tracker completion together run the finish
		/// macros only once.
		/// </summary>
		void Expire()
		{
			if (HasExpired) return;

			HasExpired = true;
			IsActive = false;
			IsApplied = false;

			RunMacros(OnFinishMacros);

			if (OnCompletedOrStopped != null) OnCompletedOrStopped(this);

			ProgressTracker = null;
		}

		void RunMacros(IEnumerable<string> macros)
		{
			var macroSettings = Singleton<DialogueService>.Instance.Settings.MacroSettings;

			foreach (var line in macros)
			{
				// Each line is split on single spaces; the first word names the executor, and the
				// whole word array is handed to it.
				var ex = line.Split(' ');
				var macroExecutor = macroSettings.GetMacroExecutor<MacroExecutor>(ex[0]);

				if (macroExecutor == null)
				{
					Log.Error("Buff", "Macro named: " + ex[0] + " does not exist. Could not trigger macro in: " + this.Name);
					continue;
				}

				// Executors run as coroutines on GameManager, so a macro may finish after this
				// method returns.
				Singleton<GameManager>.Instance.StartCoroutine(macroExecutor.Execute(ex));
			}
		}

		public bool HasInfluence(CharacterMode mode)
		{
			return FindInfluence(mode, out _);
		}

		/// <summary>
		/// Returns the first influence whose State matches; on a miss, influence is the default
		/// struct with no curve.
		/// </summary>
		public bool FindInfluence(CharacterMode mode, out TraitInfluencer influence)
		{
			foreach (var inf in Influences)
			{
				if (inf.State == mode)
				{
					influence = inf;
					return true;
				}
			}

			influence = default;
			return false;
		}

		public override string ToString()
		{
			return string.Format(_toStringFormat, Name, Duration, IsPersistent, TimeActive, IsActive, Influences);
		}

		/// <summary>
		/// Static predicates over ITrait, usable as method groups.
		/// </summary>
		public static bool Persistant(ITrait trait ) { return trait.IsPersistent; }

		public static bool Active(ITrait trait ) { return trait.IsActive; }
	}
}
