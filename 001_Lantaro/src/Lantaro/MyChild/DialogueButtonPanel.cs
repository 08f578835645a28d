using PRIBEVAN;

namespace Lantaro.MyChild
{
	/// <summary>
	/// A panel type that adds nothing to `AbstractPanel`.
	/// </summary>
	public class DialogueButtonPanel : AbstractPanel
	{
	}
}
