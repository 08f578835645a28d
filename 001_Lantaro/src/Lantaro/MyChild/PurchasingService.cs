/*
 * Runs in-app purchasing of the single full_game_unlock product through Unity IAP, with this
 * service acting as the store listener. OnSetup starts initialisation. The OnInitialized callback
 * stores the controller and extensions in static fields and refreshes the ownership flag from the
 * product receipt. BuyProductID starts a purchase, and ProcessPurchase or OnPurchaseFailed report
 * the result through static UnityEvents and named panels. The in-game prompt coroutine sets
 * _isIngame, which picks the failure panel and suppresses the regular success panel, and it waits
 * on PlayerHasBoughtFullProduct before closing its panel.
 */
using System;
using System.Collections;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Lantaro.MyChild
{
	/// <summary>
	/// This service initializes the Unity store and handles the purchase of the full game.
	/// </summary>
	public class PurchasingService : Service<PurchasingService>, IStoreListener
	{
		//Store objects
		private static IStoreController _storeController;
		/// <summary>
		/// The controller and extensions are static, so they outlive one service instance.
		/// IsInitialized requires both to be non-null.
		/// </summary>
		private static IExtensionProvider _deviceSpecificStoreExtensions;
		
		//Purchase Events
		public static UnityEvent OnStoreInitializedPass = new UnityEvent();
		public static UnityEvent OnStoreInitializedFail = new UnityEvent();
		public static UnityEvent OnPurchasePass = new UnityEvent();
		public static UnityEvent OnPurchaseFail = new UnityEvent();
		public static UnityEvent OnPurchaseErrorMessageUpdated = new UnityEvent();

		//General configuration
		public const string PAYWALL_ID = "full_game_unlock";
		public const int PAYWALL_LAST_DAY = 39;

		/// <summary>
		/// CreateBuilder reads this count once and removes it from DataSave_GARLEDEX.dataDic right
		/// after, so a stored value affects only that single initialisation.
		/// </summary>
		public const string PAYWALL_CONSUMABLE_PREFS_KEY = "MCL_PAYWALL_CONSUMABLE";
		/// <summary>
		/// BuyProductID sets this and nothing here clears it. DisplayPurchaseSuccessScreen shows
		/// its panel only once the flag is set.
		/// </summary>
		private bool _triedToBuyManually;

		//Debug
		public static PurchaseFailureReason LastPurchaseFailureReason;

		//Paywall Ingame activity
		private bool _isIngame;

		//Flags
		private bool _playerHasBoughtFullProduct;

		protected override void OnSetup () {
			base.OnSetup ();
			// Initialisation starts only when no static controller is stored, so a later service
			// instance reuses the existing store.
			if (_storeController == null) InitializePurchasing();
		}

		#region Store Setup

		public void InitializePurchasing() {
			if (IsInitialized()) return;
			var builder = CreateBuilder();
			// Initialisation is asynchronous. The result arrives later through OnInitialized or
			// OnInitializeFailed on this listener.
			UnityPurchasing.Initialize(this, builder);
		}

		private ConfigurationBuilder CreateBuilder()
		{
			ConfigurationBuilder builder;
			var attempts = DataSave_GARLEDEX.GetData_Int(PAYWALL_CONSUMABLE_PREFS_KEY, 0);
			DataSave_GARLEDEX.dataDic.Remove(PAYWALL_CONSUMABLE_PREFS_KEY);
			// A count above 0 (say 2) registers the product as Consumable; a count of 0, or a
			// missing key read as 0, registers it as NonConsumable.
			if (attempts > 0) builder = CreateBuilderWithProducts(ProductType.Consumable);
			else builder = CreateBuilderWithProducts(ProductType.NonConsumable);
			return builder;
		}

		private ConfigurationBuilder CreateBuilderWithProducts(ProductType productType = ProductType.NonConsumable)
		{
			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProduct(PAYWALL_ID, productType);
			return builder;
		}

		#endregion

		#region Unity IStore callbacks

		public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
			_storeController = controller;
			_deviceSpecificStoreExtensions = extensions;
			// Listeners hear the pass event before the ownership flag is refreshed, so reading
			// PlayerHasBoughtFullProduct inside a handler still gives the previous value.
			OnStoreInitializedPass.Invoke();
			ListAllProducts();
			CheckForOwnedNonConsumable();
		}

		public void OnInitializeFailed(InitializationFailureReason error) {
			OnStoreInitializedFail.Invoke();
		}

		public void ListAllProducts() {
			PurchasingTools.PrintNewEntry("Listing products");
			foreach (var product in _storeController.products.all) {
				PurchasingTools.PrintProductInfoMetadata(product);
			}
		}
		
		private void SomethingApple () {
			var receipt = PurchasingTools.LoadReceiptFromPrefs();
			if (string.IsNullOrEmpty(receipt))
				return;
			if (PurchasingTools.InvalidReceipt(receipt))
				return;
			var receipts = PurchasingTools.GetReceipts(receipt);
			foreach (var receip in receipts) {
				var apple = receip as AppleInAppPurchaseReceipt;
				if (apple != null) {
				}
			}
		}

		private bool IsInitialized() {
			return _storeController != null && _deviceSpecificStoreExtensions != null;
		}

		#endregion

		#region Unity IStore methods

		public void BuyProductID(string productId) {
			// The flag is set before any check, so even an attempt that fails at once later lets
			// the success panel show.
			_triedToBuyManually = true;
			PurchasingTools.PrintNewEntry("Trying to purchase product");
			if (!IsInitialized()) {
				Log.Error("InAppPurchase", $"BuyProductID FAIL. Store not initialized.", null);
				OnPurchaseFail.Invoke();
				return;
			}
			Product product;
			if (!TryGetProduct(productId, out product)) {
				OnPurchaseFail.Invoke();
				return;
			}
			PurchasingTools.PrintProductInfoAll(product);

			// A product the store marks as unavailable fails straight away without reaching the
			// store.
			if (product.availableToPurchase) _storeController.InitiatePurchase(product);
			else OnPurchaseFail.Invoke();
		}

		public bool TryGetProduct(string productId, out Product product)
		{
			// This guard returns false with a null product, which lets callers run before
			// initialisation has finished.
			if (_storeController == null || _storeController.products == null)
			{
				Log.Error("InAppPurchase", "Trying to get product when _storeController or its products are null", null);
				product = null;
				return false;
			}
			product = _storeController.products.WithID(productId);
			return product != null;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
			PurchasingTools.PrintNewEntry("OnPurchaseFailed");
			// The reason is stored before OnPurchaseErrorMessageUpdated fires, so handlers can
			// read it from LastPurchaseFailureReason.
			LastPurchaseFailureReason = failureReason;
			OnPurchaseErrorMessageUpdated.Invoke();
			DisplayPurchaseFailureScreen();
			OnPurchaseFail.Invoke();
		}

		public void RestorePurchases() {
			if (!IsInitialized()) {
				return;
			}
			// The restore runs only on iPhone and macOS players; on other platforms this method
			// does nothing.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
				var apple = _deviceSpecificStoreExtensions.GetExtension<IAppleExtensions>();
				apple.RestoreTransactions((result) => {
				});
			}
		}

		public void FillPurchaseObjectFields(string id, PurchaseObject purchaseObject)
		{
			var product = _storeController.products.WithID(id);
			// An unknown id returns early and leaves the text fields unchanged.
			if (product == null)
				return;
		
			purchaseObject.title.text = product.metadata.localizedTitle;
			purchaseObject.description.text = product.metadata.localizedDescription;
			purchaseObject.price.text = product.metadata.localizedPriceString;
		}

		#endregion

		#region Unity event handlers

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
			var product = args.purchasedProduct;
			if (PurchasingTools.InvalidReceipt(product)) {
				OnPurchaseFail.Invoke();
				// Returning Complete even for an invalid receipt tells the store the transaction
				// is finished, so it is not delivered again.
				return PurchaseProcessingResult.Complete;
			}
			// The receipt and its hash are saved before the id check, so a valid receipt for any
			// product replaces the stored one.
			PurchasingTools.SaveReceiptToPrefs(product.receipt);
			if (PurchaseIdEqualToString(product, PAYWALL_ID)) {
				OnPurchasePass.Invoke();
			}
			else {
				OnPurchaseFail.Invoke();
			}
			// Ownership is read again from the store product only after the pass or fail event has
			// fired.
			CheckForOwnedNonConsumable();

			// During the in-game prompt, ShowPurchasePromptIngame shows its own success panel, so
			// this one is skipped.
			if (_playerHasBoughtFullProduct && !_isIngame)
			{
				DisplayPurchaseSuccessScreen();
			}
				
			return PurchaseProcessingResult.Complete;
		}

		public bool PurchaseIdEqualToString(Product product, string id) {
			// An ordinal comparison, so the id must match exactly, including letter case.
			return string.Equals(product.definition.id, id, StringComparison.Ordinal);
		}

		#endregion
		
		public void CheckForOwnedNonConsumable() {
			PurchasingTools.PrintNewEntry("Checking for owned product");
			Product product;
			if (!TryGetProduct(PAYWALL_ID, out product)) {
				return;
			}
			PurchasingTools.PrintProductInfoDefinition(product);
			// Either hasReceipt or a non-empty receipt string counts as owned. If the product is
			// not found, the flag keeps its previous value.
			_playerHasBoughtFullProduct = product.hasReceipt || !string.IsNullOrEmpty(product.receipt);
		}

		public bool PlayerHasBoughtFullProduct()
		{
			return _playerHasBoughtFullProduct;
		}

		private void DisplayPurchaseFailureScreen()
		{
			// The failure panel depends on whether the in-game prompt is running. A missing panel
			// is logged and the flow carries on.
			if (_isIngame)
			{
				AbstractNamedPanel panelFailurePurchase = Game.Find<AbstractNamedPanel>("PaywallIngameFailurePurchase");
				if (panelFailurePurchase == null)
				{
					Log.Error("Unable to find panel \"PaywallIngameFailurePurchase\", will allow player to continue", null);
					return;
				}
				panelFailurePurchase.SetEnabled(true);
			}
			else
			{
				AbstractNamedPanel panelFailurePurchase = Game.Find<AbstractNamedPanel>("PaywallFailurePurchase");
				if (panelFailurePurchase == null)
				{
					Log.Error("Unable to find panel \"PaywallFailurePurchase\", will allow player to continue", null);
					return;
				}
				panelFailurePurchase.SetEnabled(true);
			}
		}

		private void DisplayPurchaseSuccessScreen()
		{
			//Ignore the success screen if player has bought automatically (restored purchase mostly)
			if (!_triedToBuyManually)
			{
				return;
			}
					
			AbstractNamedPanel panelSuccesfullPurchase = Game.Find<AbstractNamedPanel>("PaywallSuccessfullPurchase");
			if (panelSuccesfullPurchase == null)
			{
				Log.Error("Unable to find panel \"PaywallSuccessfullPurchase\", will allow player to continue", null);
				return;
			}
			panelSuccesfullPurchase.SetEnabled(true);
		}

		/// <summary>
		/// Meant to run as a coroutine. After one frame, _isIngame stays true while the paywall
		/// panel waits for ownership and the success panel waits to close. If the coroutine is
		/// stopped partway, the reset at the end never runs and the flag stays true.
		/// </summary>
		public IEnumerator ShowPurchasePromptIngame()
		{
			//Wait a frame to allow Unity Store to do its thing
			yield return null;
			
			_isIngame = true;
			// Yielding a nested IEnumerator makes Unity run it to the end before moving on.
			yield return DisplayPurchaseScreenIngame();
			yield return DisplayPurchaseSuccessScreenIngame();
			_isIngame = false;
		}

		private IEnumerator DisplayPurchaseScreenIngame()
		{
			AbstractNamedPanel panel = Game.Find<AbstractNamedPanel>("PaywallIngame");
			if (panel == null)
			{
				Log.Error("Unable to find panel \"PaywallIngame\", prompting direct purchase screen", null);
				// Without the panel, the purchase starts directly, and the coroutine still blocks
				// until ownership is set.
				BuyProductID(PAYWALL_ID);
				// WaitUntil polls the ownership flag every frame, so this waits for as long as the
				// purchase never completes.
				yield return new WaitUntil(PlayerHasBoughtFullProduct);
				yield break;
			}
			panel.SetEnabled(true);
			
			//Wait until player has purchased full product
			yield return new WaitUntil(PlayerHasBoughtFullProduct);

			panel.SetEnabled(false);
		}

		private IEnumerator DisplayPurchaseSuccessScreenIngame()
		{
			//One frame to allow previous panel to close
			yield return null;
			
			AbstractNamedPanel panel = Game.Find<AbstractNamedPanel>("PaywallIngameSuccessfullPurchase");
			if (panel == null)
			{
				Log.Error("Unable to find panel \"PaywallIngameSuccessfullPurchase\", will allow player to continue", null);
				yield break;
			}
			panel.SetEnabled(true);

			//Wait untill succesfull panel has timed out
			yield return new WaitUntil(() => !panel.gameObject.activeSelf);
			
		}
	}
}
