using DG.Tweening;
using PRIBEVAN;

/// <summary>
/// Abstract tween triple display.
/// This tween script is very specifik, used at the very end of the game. They concern tween movement under the 
/// Triple display, in the post game menu
/// </summary>
public abstract class AbstractTweenTripleDisplay : AbstractTween
{
	/// <summary>
	/// Adds nothing to AbstractTween; it only groups the post game display tweens.
	/// </summary>
	protected AbstractTweenTripleDisplay()

	{ 
	}
}
