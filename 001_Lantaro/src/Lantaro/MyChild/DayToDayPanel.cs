/*
 * Holds back enabling or disabling this panel while registered behaviours still have work pending.
 * Behaviours mark themselves busy with WaitForBehaviourTasks and done with YieldBehaviourTasks;
 * while any is busy, SetEnabled only records the latest requested value, and Update applies it
 * once every tracked behaviour has yielded.
 */
using System.Collections.Generic;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class DayToDayPanel : AbstractNamedPanel
    {
        private Dictionary<ManagedBehaviour, bool> _tasksRunners;
        private bool _hasTasks;
        private bool? _delayedValue;

        protected override void OnAwake()
        {
            base.OnAwake();
            _tasksRunners = new Dictionary<ManagedBehaviour, bool>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        public void WaitForBehaviourTasks(ManagedBehaviour behaviour)
        {
            _hasTasks = true;
            _tasksRunners.AddOrUpdate(behaviour, false);
        }

        public void YieldBehaviourTasks(ManagedBehaviour behaviour)
        {
            _tasksRunners.AddOrUpdate(behaviour, true);
        }

        protected override void OnEnabled()
        {
            //override functionality. Do nothing.
        }

        protected override void OnDisabled()
        {
            //override functionality. Do nothing.
        }

        public void Update()
        {
            if (!_hasTasks)
                return;
            foreach (var runner in _tasksRunners)
            {
                if (!runner.Value)
                    return;
            }

            // The flag is cleared before SetEnabled is called so the deferred call reaches the
            // base panel instead of being stored again. Example: A and B wait, SetEnabled(true) is
            // requested, A yields; Update returns on B, and only after B yields is true applied.
            _hasTasks = false;
            _tasksRunners.Clear();
            if (_delayedValue.HasValue)
            {
                SetEnabled(_delayedValue.Value);
            }
            _delayedValue = null;
        }

        public override void SetEnabled(bool value)
        {
            if (!_hasTasks)
            {
                base.SetEnabled(value);
                return;
            }
            _delayedValue = value;
        }
    }
}
