/*
 * Forwards a restore-purchases request to the shared PurchasingService instance.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class RestorePurchases : ManagedBehaviour
	{
		public void TryRestorePurchase()
		{
			PurchasingService.Instance.RestorePurchases();
		}
	}
}
