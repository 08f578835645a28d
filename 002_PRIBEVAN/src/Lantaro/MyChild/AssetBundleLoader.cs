/*
 * Downloads one asset bundle or manifest through a WWW request, with an optional timeout and a
 * switch to a fallback URL. Download is the coroutine callers run: it builds the primary request
 * and polls it in DownloadInternal. It may replace _downloadRequest with a fallback request,
 * either while the primary stalls past the timeout or after it ends without a bundle. Afterwards
 * Failed, ErrorMessage and Bundle hold the outcome. CancelDownload only raises a flag, which the
 * polling loop reads on its next frame; Download then disposes the request without setting an
 * error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Networking;


namespace Lantaro.MyChild
{
    public class AssetBundleLoader
    {
        public bool Failed { get; private set; }
        public AssetBundle Bundle { get; private set; }
        public string ErrorMessage { get; private set; }

        private string _bundleName;
        private bool _isManifest;
        private string _hash;
        private bool _useFallbackUrlIfPossible;


        /// <summary>
        /// A value of zero or less disables both the timeout and the stall check that triggers the
        /// fallback.
        /// </summary>
        private float _downloadTimeout = -1f;
        private WWW _downloadRequest;

        private bool _cancelledByUser;
        private bool _requestIsPrimary;
        /// <summary>
        /// Seconds of Time.deltaTime summed while the current request runs; reset to zero at the
        /// start of DownloadInternal and whenever GenerateFallbackRequest swaps the request.
        /// </summary>
        private float _downloadTimer;

        private bool _haveDelayedTimout;


        public AssetBundleLoader(string bundleName, bool isManifest, string hash, float timeout = -1f, bool useFallbackUrlIfPossible = false)
        {
            _bundleName = bundleName;
            _isManifest = isManifest;
            Failed = false;
            _downloadTimeout = timeout;
            _hash = hash;
            _useFallbackUrlIfPossible = useFallbackUrlIfPossible;
        }


        public IEnumerator Download()
        {
            _haveDelayedTimout = false;
            GeneratePrimaryDownloadRequest();
            float startTime = Time.realtimeSinceStartup;
            yield return DownloadInternal();

            // A primary request that ended without a bundle gets one more try on the fallback URL.
            // This happens only when fallback is enabled and configured and the current request is
            // still the primary.
            if (!_cancelledByUser)
            {
                if (!HasBundle() && CanCreateFallbackUrl())
                {	// Attempt with fallback url!
                    GenerateFallbackRequest();
                    yield return DownloadInternal();
                }
            }

            if (_cancelledByUser)
            {
                _downloadRequest.Dispose();
                yield break;
            }

            // Failed at this point means the polling loop hit the timeout; a request error without
            // a timeout is also turned into Failed here.
            if (Failed || !string.IsNullOrEmpty(_downloadRequest.error))
            {
                ErrorMessage = _downloadRequest.error;
                if (Failed)
                {
                    Log.Error("AssetBundle", "Download for " + _bundleName + " timed out", null);
                }
                else
                {
                    Log.Error("AssetBundle", _downloadRequest.error, null);
                }
                Failed = true;
                _downloadRequest.Dispose();
                yield break;
            }

            float loadingTime = Time.realtimeSinceStartup - startTime;

            string timeMsg = "Finished request for bundle \"" + _bundleName + "\"!\nLoading time : " + loadingTime + " seconds.";

            if (Bundle == null)
            {
                Log.Error("AssetBundle", "Unable to get content from bundle \"" + _bundleName + "\"!");
            }
            else
            {
                LogBundleContent();
            }
        }


        void LogCurrentBundles()
        {
            var bundles = Resources.FindObjectsOfTypeAll<AssetBundle>();
            Log.Warn("AssetBundle", "number of bundles " + bundles.Length);
            for (int i = 0; i < bundles.Length; i++)
            {
                Log.Warn("AssetBundle", "Bundle: " + bundles[i].name);
            }
        }


        private void GeneratePrimaryDownloadRequest()
        {
            _requestIsPrimary = true;
            GenerateDownloadRequest(true);
        }


        private void GenerateFallbackDownloadRequest()
        {
            _requestIsPrimary = false;
            GenerateDownloadRequest(false);
        }


        private void GenerateDownloadRequest(bool primary = true)
        {
            string bundleUrl = AssetBundleUtilities.GetPath(_bundleName, primary);

            // Manifests are fetched with a plain WWW request, while bundles go through the version
            // cache keyed by the parsed hash, so a bundle without a hash throws instead of
            // loading.
            if (_isManifest)
            {
                _downloadRequest = new WWW(AssetBundleUtilities.GetPath(_bundleName, primary));
            }
            else if (!string.IsNullOrEmpty(_hash))
            {
                _downloadRequest = WWW.LoadFromCacheOrDownload(AssetBundleUtilities.GetPath(_bundleName, primary), Hash128.Parse(_hash));
            }
            else
            {
                throw new NullReferenceException("Hash is null for bundle loading in " + _bundleName);
            }
        }


        const float CLOSE_TO_COMPLETION = 0.95f;
        private IEnumerator DownloadInternal()
        {
            _downloadTimer = 0f;
            float previousProgress = 0.0f;
            while (!_downloadRequest.isDone)
            {
                if (_cancelledByUser)
                {
                    Failed = false;
                    yield break;
                }

                // Progress above 0.95 is not pushed to AssetBundleService, so the value this loop
                // reports never exceeds 0.95.
                if (_downloadRequest.progress <= CLOSE_TO_COMPLETION)
                {
                    Singleton<AssetBundleService>.Instance.CurrentDownloadProgress = _downloadRequest.progress;
                }

                float stepProgress = _downloadRequest.progress - previousProgress;
                previousProgress = _downloadRequest.progress;
                // Example with a 10 second timeout and fallback allowed: once the timer reaches 10
                // and progress rose by less than 0.01 since the previous frame, the request is
                // swapped for the fallback one with a fresh timer, and the new request is polled
                // from the next frame.
                if (ShouldAttemptFallbackUrl(stepProgress))
                {
                    GenerateFallbackRequest();
                    yield return null;
                    continue;
                }

                // While a fallback is still possible HasTimedOut returns false, so the plain
                // timeout applies only to the fallback request or when no fallback exists.
                if (HasTimedOut())
                {
                    if (ShouldDelaySinceCloseToCompletion())
                    {
                        // Continuing without yielding re-checks the same frame against the
                        // extended limit; for example, a timeout of 10 at progress 0.8 becomes 15
                        // and the loop keeps waiting.
                        DelayTimeout();
                        continue;
                    }
                    Failed = true;
                    break;
                }
                _downloadTimer += Time.deltaTime;
                yield return null;
            }
            // The bundle is taken only when the request reports no error; a cancelled request
            // exits before this point and leaves Bundle unset.
            if (_downloadRequest != null && string.IsNullOrEmpty(_downloadRequest.error))
            {
                Bundle = _downloadRequest.assetBundle;
            }
        }


        private bool CanCreateFallbackUrl()
        {
            if (!_requestIsPrimary)
            {
                return false;
            }
            if (!_useFallbackUrlIfPossible)
            {
                return false;
            }

            if (!AssetBundleUtilities.HasFallbackUrl())
            {	// Nothing to fallback to
                return false;
            }

            return true;
        }


        private bool ShouldAttemptFallbackUrl(float stepProgress)
        {
            if (!CanCreateFallbackUrl())
            {
                return false;
            }

            if (_downloadTimeout <= 0f || _downloadTimer < _downloadTimeout)
            {
                return false;
            }

            if (stepProgress >= 0.01f)
            {	// The request is still progressing!
                return false;
            }

            return true;
        }


        /// <summary>
        /// Disposes the old request before replacing it. Clearing _requestIsPrimary also makes
        /// CanCreateFallbackUrl false, so the fallback is tried at most once per Download call.
        /// </summary>
        private void GenerateFallbackRequest()
        {
            _downloadRequest.Dispose();
            GenerateFallbackDownloadRequest();
            _downloadTimer = 0f;

        }


        private bool HasTimedOut()
        {
            if (CanCreateFallbackUrl())
            {
                return false;
            }

            return _downloadTimeout > 0f && _downloadTimer > _downloadTimeout;
        }


        private bool ShouldDelaySinceCloseToCompletion()
        {
            // The single extension, which only Download clears again, is granted once a request
            // has reached 75 percent progress.
            return !_haveDelayedTimout && _downloadRequest.progress >= 0.75f;
        }


        private void DelayTimeout()
        {
            _haveDelayedTimout = true;
            _downloadTimeout += 5f;
        }


        public void CancelDownload()
        {
            _cancelledByUser = true;
        }


        private bool HasBundle()
        {
            return Bundle != null;
        }


        private void LogBundleContent()
        {
            string content = "Bundle \"" + Bundle.name + "\" contains:";
            var names = Bundle.GetAllAssetNames();
            for (int i = 0; i < names.Length; ++i)
            {
                content += "\nAsset: " + names[i];
            }
            var scenePaths = Bundle.GetAllScenePaths();
            for (int i = 0; i < scenePaths.Length; ++i)
            {
                content += "\nScene: " + scenePaths[i];
            }
        }
    }
}
