using System;using UnityEngine;

namespace PRIBEVAN {
    public class MoveableBehaviour : ManagedBehaviour {
        public bool IsMoving {
            get;
            private set;
        }

        public bool IsRotating {
            get;
            private set;
        }

        public bool IsLocallyScaling {
            get;
            private set;
        }

        public bool IsGloballyScaling {
            get;
            private set;
        }

        public bool HasTransformChanged {
            // Local scaling is left out, so a local scale change alone does not count as a change.
            get { return IsMoving || IsRotating || IsGloballyScaling; }
        }

        public static bool IsMoveableMoving( MoveableBehaviour moveable ) => moveable.IsMoving;

        /// <summary>
        /// Seeds the last values so the first change is measured from the state at Awake.
        /// </summary>
        protected override void OnAwake() {
            base.OnAwake();
            this._lastPosition = this.transform.position;
            this._lastRotation = this.transform.rotation;
            this._lastLocalScale = this.transform.localScale;
            this._lastGlobalScale = this.transform.lossyScale;
        }

        protected override void OnRegister() {
            base.OnRegister();
            Game.Register(this);
        }

        public virtual void Update() {
            if ( this.transform.hasChanged ) {
                // The flag is cleared before handling so changes made in the callbacks count next
                // frame.
                this.transform.hasChanged = false;

                /* Still not sure having a game class safe guard is the best way to go about
                   this; however, the onDestroy event might come before I want it too, and
                   I don't want to read from transform once destroyed, since that might 
                   cause a crash in the editor... */
                if (Game.Instance.IsLoaded) {
                    this.TransformChanged();
                    this.OnTransformChanged();
                }
            } else {
                // Deltas are reset on still frames so they never carry an old value.
                this.DeltaPos = Zero;
                this.DeltaRot = Identity;
                this.DeltaLocalScale = Zero;
                this.DeltaGlobalScale = Zero;
            }
            this.OnUpdate();
        }

        protected virtual void OnUpdate() { }

        public Vector3 DeltaPos {
            get;
            private set;
        }

        public Quaternion DeltaRot {
            get;
            private set;
        }

        public Vector3 DeltaLocalScale {
            get;
            private set;
        }

        public Vector3 DeltaGlobalScale {
            get;
            private set;
        }
                
        readonly Vector3 Zero = Vector3.zero;
        readonly Quaternion Identity = Quaternion.identity;
        Vector3 _lastPosition;
        Quaternion _lastRotation;
        Vector3 _lastLocalScale;
        Vector3 _lastGlobalScale;

        void TransformChanged() {
            //Note that when these assignments occur, hidden code within the Vector struct is automatically uses the '-' operator
            DeltaPos = transform.position - this._lastPosition;
            // Inverse(last) * current takes the rotation from the previous one to the current one,
            // the forward step.
            DeltaRot = Quaternion.Inverse(this._lastRotation) * transform.rotation;
            DeltaLocalScale = transform.localScale - this._lastLocalScale;
            DeltaGlobalScale = transform.lossyScale - this._lastGlobalScale;

            // The equality operator is approximate, so tiny moves may count as no movement.
            IsMoving = DeltaPos != Zero;
            IsRotating = DeltaRot != Identity;
            IsLocallyScaling = DeltaLocalScale != Zero;
            IsGloballyScaling = DeltaGlobalScale != Zero;

            //Update callbacks
            if ( IsMoving )
                OnPositionChanged( DeltaPos );

            if ( IsRotating )
                OnRotationChanged( DeltaRot );

            if ( IsLocallyScaling )
                OnLocalScaleChanged( DeltaLocalScale );

            if ( IsGloballyScaling )
                OnGlobalScaleChanged( DeltaGlobalScale );

            //Update deltas
            this._lastPosition = transform.position;
            this._lastRotation = transform.rotation;
            this._lastLocalScale = transform.localScale;
            this._lastGlobalScale = transform.lossyScale;
        }

        protected virtual void OnTransformChanged() { }

        protected virtual void OnPositionChanged( Vector3 delta ) { }

        protected virtual void OnRotationChanged( Quaternion delta ) { }

        protected virtual void OnLocalScaleChanged( Vector3 delta ) { }

        protected virtual void OnGlobalScaleChanged( Vector3 delta ) { }
    }
}
