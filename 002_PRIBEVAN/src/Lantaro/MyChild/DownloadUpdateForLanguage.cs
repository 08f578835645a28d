/*
 * Runs a language update from UI buttons. It shows the downloading screen and downloads the chosen
 * language's bundle, with its dependencies, through AssetBundleService. It then either loads the
 * bundle and switches language, or swaps to the no-internet screen.
 */
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using Lantaro.MyChild;
using UnityEngine;

namespace Lantaro.MyChild {
	public class DownloadUpdateForLanguage : ManagedBehaviour
	{
		public void DownloadUpdateForChosenLanguage()
		{
			StartCoroutine(StartDownload());
		}

		private IEnumerator StartDownload()
		{
			AssetBundleService.Instance.ShowDownloadingScreen();
			
			var chosenLanguageRule = LocalisationService.Instance.LanguageRule;
			yield return AssetBundleService.Instance.DownloadBundle(chosenLanguageRule.AssetBundleName);

			var bundle = AssetBundleService.Instance.GetBundle(chosenLanguageRule.AssetBundleName);
			Debug.Log("Bundle being null is :" + (bundle == null));
			// DownloadBundle reports no status, so this lookup is the only success test. A failed,
			// cancelled or uninitialised download leaves nothing stored under the name.
			if (bundle == null)
			{
				AssetBundleService.Instance.HideDownloadingScreen();
				AssetBundleService.Instance.ShowNoInternetScreen();
				yield break;
			}

			chosenLanguageRule.LoadBundleContent(bundle);
			LocalisationService.Instance.ChangeLanguageFull(chosenLanguageRule.Name);
			AssetBundleService.Instance.HideDownloadingScreen();
			// Hiding the update screen also invokes the callback given to ShowUpdateScreen, here
			// after the language has changed.
			AssetBundleService.Instance.HideUpdateScreen();
		}

		public void SkipDownload()
		{
			AssetBundleService.Instance.HideUpdateScreen();
		}
	}
}
