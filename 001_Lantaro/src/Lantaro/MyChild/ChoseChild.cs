/*
 * Each public method forwards a fixed child name to AdoptChild on the shared Game singleton
 * instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


using Fabric;
using PRIBEVAN;

namespace Lantaro.MyChild
{
	public class ChoseChild : ManagedBehaviour
	{
		public void AdoptKlaus()
		{
			Singleton<PRIBEVAN.Game>.Instance.AdoptChild( "Klaus" );
		}

		public void AdoptKarin()
		{
			Singleton<PRIBEVAN.Game>.Instance.AdoptChild( "Karin" );
		}
	}
}
