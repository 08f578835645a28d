/*
 * Inspector-configured handler that builds a table of named transform commands (snap, timed
 * position, rotation, scale, combined, and speed-based moves) for one object, picks that object
 * when run, and forwards each move's completion to listed callback objects. Destinations come
 * either from another Transform, sampled when the table is built, or from fixed vectors. Each move
 * calls CompletedCommand when it finishes, which dispatches GoalCompletedWithTarget to the
 * callback targets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace PRIBEVAN.Commands
{
  public class MovementCommand : AbstractCommandHandler
  {

    #region Private Members
    /// <summary>
    /// When set, Run moves the player object instead of the configured or passed object.
    /// </summary>
    [Header("Command Params")]
    [SerializeField]
    private bool _usePlayer;
    [Tooltip("The gameobject that is to be changed")]
    [MenuMethod("ClearEvent")]
    [FormerlySerializedAs("_gameObject")]
    [SerializeField]
    private GameObject _gameObjectToMove;

    /// <summary>
    /// Duration shared by all time-based moves; zero or less makes them jump straight to the
    /// destination.
    /// </summary>
    [Tooltip("The time in seconds the operation will take")]
    [SerializeField]
    private float _time;

    /// <summary>
    /// Units per second, used only by the speed-based position move.
    /// </summary>
    [Tooltip("The speed of movement")]
    [SerializeField]
    private float _speed;

    [Tooltip("Whether rotation behaviour user spherical or linear paterns")]
    [Context(UsedInContext = "Rotation*")]
    [SerializeField]
    private bool _sphericalInterpolation;

    /// <summary>
    /// Its position, rotation and scale are read once when the command table is built, so later
    /// moves of this Transform are not followed; Snap instead reads it when run.
    /// </summary>
    [Tooltip("Using an other gameobject as target for you change")]
    [Context(UsedInContext = "Transform/*")]
    [FormerlySerializedAs("_targetObject")]
    [SerializeField]
    private Transform _destination;

    [Tooltip("The target Positon")]
    [Context(UsedInContext = "Vector3/Positon")]
    [FormerlySerializedAs("_targetPosition")]
    [SerializeField]
    private Vector3 _destinationPosition;

    [Tooltip("The target rotation (EulerAngles)")]
    [Context(UsedInContext = "Vector3/Rotation")]
    [FormerlySerializedAs("_targetRotation")]
    [SerializeField]
    private Vector3 _destinationRotation;

    [Tooltip("The target Scale")]
    [Context(UsedInContext = "Vector3/Scale")]
    [FormerlySerializedAs("_targetScale")]
    [SerializeField]
    private Vector3 _destinationScale;

    [Tooltip("Use the animation curve Bellow")]
    [SerializeField]
    private bool _useAnimationCurve;

    [Tooltip("The Animation Curve to follow")]
    [FormerlySerializedAs("_curve")]
    [SerializeField]
    private AnimationCurve _movementSpeedByCurve;

    [Tooltip("The gameobjects to be notified when completed")]
    [SerializeField]
    private List<GameObject> _callbackTargets;
    #endregion
    #region Public Members
    public MovementCommand() { }
    #endregion

    protected override Dictionary<string, ICommand> CreateCommandList()
    {
      var commands = base.CreateCommandList();
      Vector3 _targetPos = new Vector3();
      Vector3 _targetrot = new Vector3();
      Vector3 _targetScale = new Vector3();
      if (_destination != null)
      {
        _targetPos = _destination.position;
        _targetrot = _destination.eulerAngles;
        _targetScale = _destination.localScale;
      }

      // Snap gets no completion callback, so it does not notify the callback targets.
      commands.Add("Transform/Snap", new SnapTransformTriggerable(_destination));

      commands.Add("Transform/Position", new MovementPosition(_gameObjectToMove, _targetPos, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));
      commands.Add("Transform/Rotation", new MovementRotation(_gameObjectToMove, _targetrot, this._sphericalInterpolation, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));
      commands.Add("Transform/PositionAndRotation", new MovementPositionAndRotation(_gameObjectToMove, _targetPos, _targetrot, this._sphericalInterpolation, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));
      commands.Add("Transform/Scale", new MovementScale(_gameObjectToMove, _targetScale, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));

      commands.Add("Vector3/Position", new MovementPosition(_gameObjectToMove, this._destinationPosition, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));
      commands.Add("Vector3/Rotation", new MovementRotation(_gameObjectToMove, this._destinationRotation, this._sphericalInterpolation, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));

      commands.Add("Vector3/Scale", new MovementScale(_gameObjectToMove, this._destinationScale, _time, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));



      // The speed-based move uses _speed instead of _time, so its duration follows the distance.
      commands.Add("Transform/Speed/Position", new MovementPositionSpeed(_gameObjectToMove, _targetPos, _speed, _useAnimationCurve, _movementSpeedByCurve, this.CompletedCommand));
      return commands;
    }

    public override void Run(GameObject obj)
    {
      // Target precedence: the player when _usePlayer is set, else the configured object, else the
      // object passed in.
      var _targetObject = _gameObjectToMove == null ? obj : _gameObjectToMove;
      if (_usePlayer)
      {
        _targetObject = Game.PlayerObject;
      }
      base.Run(_targetObject);
    }

    public void CompletedCommand(string goalName, GameObject target)
    {
      // With no callback targets, completions are dropped silently.
      if (_callbackTargets.IsNullOrEmpty())
      {
        return;
      }
      this.Dispatch<GoalCompletedWithTarget>(_callbackTargets, goalName, target);
    }
  }
}
