/*
 * When an added scene becomes ready, passes the scene name to GameTimeService.UpdateArea before
 * the base handling runs.
 */
namespace PRIBEVAN.Events
{
	using PRIBEVAN;
	using Lantaro.MyChild;
	public class ScreenEvent : AddSceneEvent
	{
		protected override void OnAddedSceneReady(string sceneName)
		{
			GameTimeService.Instance.UpdateArea(sceneName);
			base.OnAddedSceneReady(sceneName);
		}

        
	}

}
