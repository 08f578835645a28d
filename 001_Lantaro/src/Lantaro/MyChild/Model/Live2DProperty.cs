/*
 * Holds the global property key for locking the Live2D expression.
 */
namespace Lantaro.MyChild.Model
{
	public class Live2DProperty
	{
		public const string IsExpressionLocked = "Live2D/IsExpressionLocked";
	}
}
