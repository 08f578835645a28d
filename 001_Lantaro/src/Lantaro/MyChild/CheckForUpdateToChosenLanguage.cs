/*
 * Boot step that makes sure the current language's asset bundle can be used before boot goes on.
 * It initialises AssetBundleService if needed, then either checks offline readiness or asks
 * whether an update is available. Whenever an update screen is shown, the step finishes only
 * through the UpdateFinished callback passed to it.
 */
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Localisation;
using Lantaro.MyChild;
using UnityEngine;

namespace Lantaro.MyChild {
    public class CheckForUpdateToChosenLanguage : BootSequencePart
    {
        public override void StartSequence()
        {
            base.StartSequence();
            StartCoroutine(CheckForUpdate());
        }

        private IEnumerator CheckForUpdate()
        {
            // Yielding Initialize makes the coroutine wait for it to complete before readiness is
            // checked again.
            if (Singleton<AssetBundleService>.Instance.IsReady() == false)//Initialize if we haven't already
                yield return Singleton<AssetBundleService>.Instance.Initialize();

            if (Singleton<AssetBundleService>.Instance.IsReady() == false)
            {//if we're still NOT ready, ASSUME the absence of internet 
                CheckIfLanguageReadyForOffline();
                yield break;
            }

            CheckForStandardOrMandatoryUpdate();
        }

        private void UpdateFinished()
        {
            FinishSequence();
        }

        private void CheckIfLanguageReadyForOffline()
        {
            var language = Singleton<LocalisationService>.Instance.LanguageRule;
            // Offline, a pre-packaged or cached bundle is enough to continue; otherwise the update
            // screen opens with true as its first argument and the step waits for its callback.
            if (language.IsPrePackaged || Singleton<AssetBundleService>.Instance.HasAssetBundleCached(language.AssetBundleName))
            {
                FinishSequence();
                return;
            }

            Singleton<AssetBundleService>.Instance.ShowUpdateScreen(true, UpdateFinished);
            Log.Error("AssetBundle", "No cache enabled for " + language.Name);
        }

        private void CheckForStandardOrMandatoryUpdate()
        {
            var language = Singleton<LocalisationService>.Instance.LanguageRule;
            bool updateAvailable = Singleton<AssetBundleService>.Instance.IsUpdateAvailable(language);
            if (updateAvailable == false)
            {
                FinishSequence();
                return;
            }

            // An update exists here; the flag given to ShowUpdateScreen is false when a usable
            // bundle is already local and true when none is.
            if (language.IsPrePackaged || Singleton<AssetBundleService>.Instance.HasAssetBundleCached(language.AssetBundleName))
            {
                Singleton<AssetBundleService>.Instance.ShowUpdateScreen(false, UpdateFinished);
            }
            else
            {
                Singleton<AssetBundleService>.Instance.ShowUpdateScreen(true, UpdateFinished);
            }
        }


    }
}
