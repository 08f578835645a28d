/*
 * Static helpers for the purchase flow: logging entry points, receipt checks, and storing a
 * receipt with its SHA-256 hash. SaveReceiptToPrefs writes the receipt and its lowercase hex hash
 * under two keys. LoadReceiptFromPrefs returns the stored receipt only when a freshly computed
 * hash matches the stored one. InvalidReceipt rejects a receipt that is empty or that yields no
 * parsed receipts from GetReceipts.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Static class to interact with Unity Purchasing, with methods to send to Logs.
    /// </summary>
	public static class PurchasingTools {

		#region Log

		public static void PrintProductInfoAll(Product product) {
			PrintProductInfoMetadata(product);
			PrintProductInfoDefinition(product);
			PrintProductInfoPurchase(product);
		}

		public static void PrintProductInfoMetadata(Product product) {
		}

		public static void PrintProductInfoDefinition(Product product) {
		}

		public static void PrintProductInfoPurchase(Product product) {
		}

		public static bool InvalidReceipt(Product product) {
			return InvalidReceipt(product.receipt);
		}

		public static bool InvalidReceipt(string receipt) {
			// A null or empty receipt counts as invalid without any parsing.
			if (string.IsNullOrEmpty(receipt)) {
				return true;
			}

			var validQueue = false;
			var receipts = GetReceipts(receipt);
			// A null or empty array of parsed receipts also marks the receipt as invalid.
			if (receipts == null || receipts.Length == 0) {
				validQueue = true;
			}

			return validQueue;
		}

		public static IPurchaseReceipt[] GetReceipts(Product product) {
			return GetReceipts(product.receipt);
		}

		public static IPurchaseReceipt[] GetReceipts(string receipt) {
			IPurchaseReceipt[] result = null;
			return result;
		}

		public static bool InvalidReceipt_iOS7Only(Product product) {
			throw new MissingMethodException();
		}

		#endregion

		#region Log

		public static void PrintNewEntry(string entryMessage) {
		}

		#endregion

		#region Save

		public static void SaveReceiptToPrefs(string receipt) {
			DataSave_GARLEDEX.SaveData("MCL_Receipt", receipt);
			// The hash is saved beside the receipt so LoadReceiptFromPrefs can detect a receipt
			// that no longer matches it.
			string hash = CreateReceiptHash(receipt);
			DataSave_GARLEDEX.SaveData("MCL_ReceiptHash", hash);
		}

		private static string CreateReceiptHash(string receipt) {
			var sha256 = new SHA256Managed();
			var result = string.Empty;
			// The UTF-8 bytes of the receipt are hashed, so a null receipt would throw here.
			var hash = sha256.ComputeHash(Encoding.UTF8.GetBytes(receipt), 0, Encoding.UTF8.GetByteCount(receipt));
			foreach (var x in hash) {
				// Each byte becomes two lowercase hex digits, so the 32-byte hash gives a
				// 64-character string; byte 10, for example, becomes 0a.
				result += String.Format("{0:x2}", x);
			}

			return result;
		}

		public static string LoadReceiptFromPrefs() {
			var receipt = DataSave_GARLEDEX.GetData_String("MCL_Receipt", null);
			// A missing or empty receipt returns null without hashing.
			if (string.IsNullOrEmpty(receipt)) {
				return null;
			}

			var receiptHash = CreateReceiptHash(receipt);
			// The fallback "invalid" can never equal a 64-character hex hash, so a missing stored
			// hash rejects the receipt.
			if (receiptHash == DataSave_GARLEDEX.GetData_String("MCL_ReceiptHash", "invalid")) {
				return receipt;
			}

			return null;
		}

		#endregion
	}
}
