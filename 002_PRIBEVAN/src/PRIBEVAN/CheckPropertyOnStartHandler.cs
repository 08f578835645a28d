/*
 * Checks one global property once, at Start, and runs this handler's commands when no condition is
 * set or when the property's current value satisfies the configured condition.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
	public class CheckPropertyOnStartHandler : AbstractHandler
	{
	#region Serialized Fields

		/// <summary>
		/// Keeps values that were serialized under the old field name _propertyName.
		/// </summary>
		[FormerlySerializedAs("_propertyName")]
		[GlobalProperty]
		[MenuMethod("Refresh")]
		[SerializeField] private string _name;
		[SerializeField] private ConditionalOperator _condition;
		[SerializeField] private GamePropertyConditionalValue _is;

	#endregion

	#region Private Data

		private GamePropertyCondition _conditional;

	#endregion

	#region Lifecycle

		protected override void OnAwake()
		{
			base.OnAwake();
		}

		protected override void OnStart()
		{
			base.OnStart();

			if (string.IsNullOrEmpty(_name))
			{
				return;
			}

			// The conditional is built only for a real operator; with None, CheckProperty runs the
			// commands without it.
			if (_condition != ConditionalOperator.None)
			{
				_conditional = GamePropertyConditionalValue.CreateConditional(_name, _condition, _is);
			}

			var property = GlobalProperties.Instance.GetGameProperty(_name);
			CheckProperty(property);
		}

		protected virtual void CheckProperty(GameProperty property)
		{
			if (_condition == ConditionalOperator.None)
			{
				Run();
			}
			else if (_conditional != null)
			{
				if (property.Evaluate(_conditional))
				{
					Run();
				}
			}
			else
			{
				// Reached when an operator was set but CreateConditional returned null.
				Log.Error("Property", "Tried to assess changed property '" + property.Name + "' but the condition was null. Was there an error in creating it?", this.gameObject);
				return;
			}
		}

	#endregion
	}
}
