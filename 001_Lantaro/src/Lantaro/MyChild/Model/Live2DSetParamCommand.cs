/*
 * Command that sets one Live2D model parameter, mapping the given name through the parameter
 * dictionary. It skips unknown names and a missing manager or controller.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class Live2DSetParamCommand : AbstractCommand
	{
		private string _paramName;
		private float _paramValue;
		
		public Live2DSetParamCommand(GameObject target, string paramName, float paramValue) : base(target)
		{
			_paramName = paramName;
			_paramValue = paramValue;
		}

		protected override void RunInternal()
		{
			var manager = Singleton<Live2DManager>.Instance;
			if (manager == null || manager.Live2DController == null)
				return;
			var live2DModel = manager.Live2DController.GetModel();
			
			if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(_paramName))
				return;
			
			// Setting any parameter whose name contains "Plaster" to exactly 1 adds 1 to the
			// global PlasterCount on every such run.
			if (_paramName.Contains("Plaster") && _paramValue == 1)
			{
				GlobalProperties.Add<int>("PlasterCount", 1);
			}
				
			live2DModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[_paramName], _paramValue);
		}
	}
}
