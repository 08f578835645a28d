/*
 * Holds UI text fields for a store product. GetData asks PurchasingService to fill the title,
 * description and price of full_game_unlock, and PurchaseStuff starts buying that product.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
	public class PurchaseObject : PRIBEVAN.ManagedBehaviour
	{
		#region Fields
		
		[SerializeField] public Text title;
		[SerializeField] public Text description;
		[SerializeField] public Text price;
		
		#endregion
		
		#region Public methods
		
		public void GetData()
		{
			PurchasingService.Instance.FillPurchaseObjectFields("full_game_unlock", this);
		}
		
		public void PurchaseStuff()
		{
			if (string.IsNullOrEmpty("full_game_unlock") || PurchasingService.Instance == null)
			{
				return;
			}
			PurchasingService.Instance.BuyProductID("full_game_unlock");
		}
		
		#endregion
	}
}
