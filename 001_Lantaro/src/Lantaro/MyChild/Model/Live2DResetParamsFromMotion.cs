/*
 * Command that reads a motion text file and removes from the current Live2D model every parameter
 * named on a "PARAM_...=value" line. It does nothing if there is no manager, controller or model.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class Live2DResetParamsFromMotion : AbstractCommand
	{
		private TextAsset _motionFile;
		
		public Live2DResetParamsFromMotion(GameObject target, TextAsset motionFile) : base(target)
		{
			_motionFile = motionFile;
		}

		protected override void RunInternal()
		{
			if (Singleton<Live2DManager>.Instance == null ||
			    Singleton<Live2DManager>.Instance.Live2DController == null)
				return;
			
			var live2DModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
			if (live2DModel == null)
				return;

			var lines = _motionFile.text.Split('\n');
			foreach (var line in lines)
			{
				if (!line.StartsWith("PARAM_"))
					continue;
				
				// Lines with no '=' or with more than one are skipped, so "PARAM_X=1" removes
				// PARAM_X.
				var splitKey = line.Split('=');
				if (splitKey.Length != 2)
					continue;
				
				live2DModel.RemoveParam(splitKey[0]);
			}
		}
	}
}
