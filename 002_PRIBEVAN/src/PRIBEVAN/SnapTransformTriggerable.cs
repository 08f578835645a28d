/*
 * Copies a reference Transform's world position, world rotation and local scale onto the object
 * the command runs against, in one step with no animation or completion callback.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace PRIBEVAN
{
  public class SnapTransformTriggerable : AbstractTriggerableCommand
  {
    private Transform _targetTransform;

    public SnapTransformTriggerable(Transform targetTransform) : base(null)
    {
      _targetTransform = targetTransform;
    }

    protected override void RunInternal()
    {
      var _transform = gameObject.transform;
      _transform.position = _targetTransform.position;
      _transform.rotation = _targetTransform.rotation;
      _transform.localScale = _targetTransform.localScale;
    }
  }




}
