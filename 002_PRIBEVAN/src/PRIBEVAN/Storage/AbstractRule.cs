/*
 * Base rule entry with a name and processing hooks. PreProcess and Process each run Initialise
 * before their hook, while PostProcess calls only its own hook.
 */
using UnityEngine;

namespace PRIBEVAN.Storage
{
	public class AbstractRule : IStorage, INamed, IProcess
	{
		public string Name { get; set; }

		public void Initialise()
		{
			OnInitialise();
		}

		protected virtual void OnInitialise() {}

		public void PreProcess()
		{
			Initialise();
			OnPreProcess();
		}

		protected virtual void OnPreProcess() {}

		public void Process()
		{
			Initialise();
			OnProcess();
		}

		protected virtual void OnProcess() {}

		public void PostProcess()
		{
			OnPostProcess();
		}


		protected virtual void OnPostProcess() {}
	}
}
