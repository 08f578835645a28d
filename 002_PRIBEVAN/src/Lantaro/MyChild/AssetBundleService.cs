using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Localisation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

namespace Lantaro.MyChild {
    public class AssetBundleService : PRIBEVAN.Service<AssetBundleService> {
        public float _currentDownloadProgress;
        public int DownloadFilesMax;
        private int _downloadFilesCurrent;
        [SerializeField] private bool _cleanCacheOnStart = false;
        [SerializeField] private bool _printManifestDetails = false;
        [SerializeField] private Transform _targetCanvas = null;
        [SerializeField] private GameObject _noInternetPrefab = null;
        private GameObject _noInternetInstance;
        private DownloadErrorDisplay _downloadErrorDisplay;
        [SerializeField] private GameObject downloadingPrefab = null;
        private GameObject _downloadingInstance;
        private DownloadDisplay _downloadDisplay;
        [SerializeField] private GameObject _mandatoryUpdateAvailablePrefab;
        [SerializeField] private GameObject _updateAvailablePrefab;
        private GameObject _updateAvailableInstance;
        private static Dictionary<string, KeyValuePair<string, int>> _bundleHashes = new Dictionary<string, KeyValuePair<string, int>>();
        private static Dictionary<string, List<string>> _assetBundleDependencies = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, KeyValuePair<string, AssetBundle>> _loadedAssetBundles = new Dictionary<string, KeyValuePair<string, AssetBundle>>();
        public const string PLAYER_PREFS_CLEAN_CACHE = "MCL_CLEAN_CACHE_BOOT";
        private const string PLAYER_PREFS_BUNDLE_HASHES = "MCL_BUNDLE_HASHES";
        private const string PLAYER_PREFS_BUNDLE_DEPENDENCIES = "MCL_BUNDLE_DEPENDENCIES";
        private AssetBundleManifest _assetBundleManifest;
        private Coroutine _downloadManifestCoroutine;
        private Transform _ingameMenuCanvas;
        private bool _hasInitialized = false;
        private Coroutine _initializeCoroutine;
        private string _lastDownloadErrorMessage;
        private AssetBundleLoader _activeBundleLoader;
        private bool _userCancelledDownload;
        private Action _updateScreenCloseCallback;

        public int DownloadFilesCurrent
        {
            get => _downloadFilesCurrent;
            set
            {
                _downloadFilesCurrent = value;
                if (_downloadDisplay != null)
                    _downloadDisplay.UpdateSliderNumbers(value, DownloadFilesMax);
            }
        }

        public float CurrentDownloadProgress
        {
            get => _currentDownloadProgress;
            set
            {
                _currentDownloadProgress = value;
                if (_downloadDisplay != null)
                    _downloadDisplay.UpdateSlider(value);
            }
        }

        private Transform GetScreenParent()
        {
            if (_ingameMenuCanvas == null)
            {
                var ingameMenu = PRIBEVAN.Game.Find<PRIBEVAN.AbstractNamedPanel>("QuitPanel_2");
                if (ingameMenu != null)
                    _ingameMenuCanvas = ingameMenu.transform;
            }

            return _ingameMenuCanvas ? _ingameMenuCanvas : _targetCanvas;
        }

        public bool IsReady()
        {
            return _assetBundleManifest != null;
        }

        public bool HasInitialized()
        {
            return _hasInitialized;
        }

        public IEnumerator Initialize()
        {
            _hasInitialized = false;

            if (_downloadManifestCoroutine == null)
                _downloadManifestCoroutine = StartCoroutine(DownloadManifest());

            yield return _downloadManifestCoroutine;

            _hasInitialized = true;
            _initializeCoroutine = null;
        }
        
        protected override void OnAwake()
        {
            base.OnAwake();
            RegisterForRemoteSettingsURL();
            CheckForCleanCache();
            LoadBundleHashes();
        }

        private void RegisterForRemoteSettingsURL()
        {
			RemoteSettings.Updated += RemoteSettingsOnUpdated;
		}
		
		private void RemoteSettingsOnUpdated()
        {
	        var url = RemoteSettings.GetString("AssetBundleFallbackURL", "Undefined");
	        AssetBundleUtilities.SetFallbackUrl(url);
	    }
        
        protected override void OnSetup()
        {
            base.OnSetup();
            _initializeCoroutine = StartCoroutine(Initialize());
        }

        [ContextMenu("Clear asset bundles")]
        private void CheckForCleanCache()
        {
            var shouldCleanCacheBecauseOfOutOfDateBundles = DataSave_GARLEDEX.GetData_Int(PLAYER_PREFS_CLEAN_CACHE, 0);
            DataSave_GARLEDEX.dataDic.Remove(PLAYER_PREFS_CLEAN_CACHE);

            if (shouldCleanCacheBecauseOfOutOfDateBundles == 0 && !_cleanCacheOnStart)
                return;
                
            if (Caching.CleanCache())
            {
                DataSave_GARLEDEX.dataDic.Remove(PLAYER_PREFS_BUNDLE_HASHES);
                DataSave_GARLEDEX.dataDic.Remove(PLAYER_PREFS_BUNDLE_DEPENDENCIES);
#if UNITY_EDITOR
                Debug.Log($"{nameof(AssetBundleService)}: clean cache, with reason: {(shouldCleanCacheBecauseOfOutOfDateBundles > 0 ? "Old Bundles detected" : "Editor options")}");
#endif
            }
#if UNITY_EDITOR
            else
            {
                Debug.Log($"{nameof(AssetBundleService)}: clean cache failed!");
            }
#endif
        }

        public bool IsUpdateAvailable(ILocalisationLanguage language)
        {
            if (!language.IsPrePackaged && !IsBundleIsCached(language.AssetBundleName))
                return true;

            var hashStr = string.Empty;
		    if (language.IsPrePackaged)
		    {
			    hashStr = language.PackagedHashStringAndroid;
		    }
		    else
		    {
			    if (_bundleHashes.ContainsKey(language.AssetBundleName))
			    {
				    var knownHash = _bundleHashes[language.AssetBundleName];
				    hashStr = knownHash.Key;
			    }
		    }

            if (string.IsNullOrEmpty(hashStr))
            {
                return true;
            }

            // check if our cached hash is different than the remote manifest hash
            // meaning the bundle should be re-downloaded
            var cachedAssetBundleHash = Hash128.Parse(hashStr);
            var remoteAssetBundleHash = _assetBundleManifest.GetAssetBundleHash(language.AssetBundleName);
            var outdated = cachedAssetBundleHash != remoteAssetBundleHash;
            
#if UNITY_EDITOR
            Debug.Log($"{nameof(AssetBundleService)}: Is update available for \"{language.AssetBundleName}\": {outdated}. Cached: {cachedAssetBundleHash}, remote: {remoteAssetBundleHash}");
#endif
            return outdated;
        }

        private void LoadBundleHashes()
        {
            var bundleHashesStr = DataSave_GARLEDEX.GetData_String(PLAYER_PREFS_BUNDLE_HASHES, string.Empty);
            if (string.IsNullOrEmpty(bundleHashesStr))
                _bundleHashes = new Dictionary<string, KeyValuePair<string, int>>();
            else
            {
                _bundleHashes = JsonConvert.DeserializeObject<Dictionary<string, KeyValuePair<string, int>>>(bundleHashesStr);
#if UNITY_EDITOR
                foreach (var bundleHash in _bundleHashes)
                {
                    Debug.Log(bundleHash.Key + ": " + bundleHash.Value.Key);
                }
#endif
            }

            var bundleDependenciesStr = DataSave_GARLEDEX.GetData_String(PLAYER_PREFS_BUNDLE_DEPENDENCIES, string.Empty);
            if (string.IsNullOrEmpty(bundleDependenciesStr))
                _assetBundleDependencies = new Dictionary<string, List<string>>();
            else
            {
                _assetBundleDependencies = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(bundleDependenciesStr);
#if UNITY_EDITOR
                foreach (var bundleDependency in _assetBundleDependencies)
                {
                    Debug.Log(bundleDependency.Key + ": " + bundleDependency.Value);
                }
#endif
            }
        }

        private IEnumerator DownloadManifest()
        {
            var bundleLoader = new AssetBundleLoader(AssetBundleUtilities.GetPlatformName(), true, null, 10f, true);
            yield return bundleLoader.Download();

            if (bundleLoader.Failed)
            {
                _lastDownloadErrorMessage = bundleLoader.ErrorMessage;
                PRIBEVAN.Log.Error("AssetBundle", $"Unable to get manifest, error message is :{bundleLoader.ErrorMessage}");
                _downloadManifestCoroutine = null;
                yield break;
            }
            
            if(bundleLoader.Bundle == null)
            {
                _lastDownloadErrorMessage = "No manifest bundle found";
                _downloadManifestCoroutine = null;
                yield break;
            }
            var bundle = bundleLoader.Bundle;
            _assetBundleManifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            bundle.Unload(false);
            
            if (_printManifestDetails)
                AssetBundleUtilities.PrintManifestDetails(_assetBundleManifest);
            
            _downloadManifestCoroutine = null;
        }

        public IEnumerator DownloadBundle(string bundleName, bool downloadDependencies = true)
        {
            _userCancelledDownload = false;
            _lastDownloadErrorMessage = string.Empty;

            if (!IsReady())
            {
                if (_initializeCoroutine != null)
                    yield return _initializeCoroutine;
                else
                    yield return StartCoroutine(Initialize());
            }

            if (!IsReady())
            {
                PRIBEVAN.Log.Error("AssetBundle",
                    $"Unable to initialize {nameof(AssetBundleService)}, won't process with download for {bundleName}");
                yield break;
            }
            
            UpdateDownloadProgressAndFilesToDownload(bundleName, downloadDependencies);
            yield return null;
            
            if (downloadDependencies)
                yield return DownloadDependencies(bundleName);
            if (_userCancelledDownload)
                yield break;

            yield return DownloadBundleInternal(bundleName, GetAssetBundleHash(bundleName));
        }

        public bool UserCancelledDownload
        {
            get => _userCancelledDownload;
        }
        
        public void CancelActiveBundleDownload()
        {
            if (_activeBundleLoader == null)
            {
                return;
            }
            _userCancelledDownload = true;
            _activeBundleLoader.CancelDownload();
        }
        
        public void UpdateDownloadProgressAndFilesToDownload(string bundleName, bool downloadDependencies = true)
        {
            CurrentDownloadProgress = 0f;
            DownloadFilesCurrent = 0;
            DownloadFilesMax = 1;
            
            if (downloadDependencies)
            {
                string[] dependencies = _assetBundleManifest.GetAllDependencies(bundleName);
                foreach (var dependency in dependencies)
                {
                    ++DownloadFilesMax;
                }
            }
            
            _downloadDisplay.FetchData();
        }

        private IEnumerator DownloadDependencies(string bundleName)
        {
            string[] dependencies = _assetBundleManifest.GetAllDependencies(bundleName);
            foreach (var dependency in dependencies)
            {
                yield return DownloadBundleInternal(dependency, GetAssetBundleHash(dependency));
                if (_userCancelledDownload)
                    yield break;
                
                if (!_assetBundleDependencies.ContainsKey(bundleName))
                {
                    _assetBundleDependencies[bundleName] = new List<string>();
                }
                _assetBundleDependencies[bundleName].AddOrUpdate(dependency);
            }
        }

        private string GetAssetBundleHash(string bundleName)
        {
            if (_assetBundleManifest == null)
                return null;
            
            return _assetBundleManifest.GetAssetBundleHash(bundleName).ToString();
        }

        private IEnumerator DownloadBundleInternal(string bundleName, string bundleHash)
        {
            var foundPreviouslyLoadedAssetBundle = false;
            if (_loadedAssetBundles.ContainsKey(bundleName))
            {
                // check if cached asset bundle has the same hash as manifest bundle
                foundPreviouslyLoadedAssetBundle = true;
                if (_loadedAssetBundles[bundleName].Key == bundleHash)
                {
                    ++DownloadFilesCurrent;
                    yield break;
                }

                // a bundle with the same name must be unloaded before the new version can be loaded
                var previousBundle = _loadedAssetBundles[bundleName];
                _loadedAssetBundles.Remove(bundleName);
                if (previousBundle.Value != null)
                    previousBundle.Value.Unload(false);
                foundPreviouslyLoadedAssetBundle = false;
            }

            _activeBundleLoader = new AssetBundleLoader(bundleName, false, bundleHash, 10f, true);
            yield return _activeBundleLoader.Download();

            if (_userCancelledDownload)
                yield break;
            
            if (_activeBundleLoader.Failed)
            {
                _lastDownloadErrorMessage = _activeBundleLoader.ErrorMessage;
                _activeBundleLoader = null;
                yield break;
            }
            
            var bundle = _activeBundleLoader.Bundle;
            _activeBundleLoader = null;

            if(bundle == null)
                yield break;

            if (foundPreviouslyLoadedAssetBundle)
            {
                // if hash is different, unload previously loaded and remove it from the dictionary
                var loadedBundle = _loadedAssetBundles[bundleName];
                _loadedAssetBundles.Remove(bundleName);
                if (loadedBundle.Value != null)
                    loadedBundle.Value.Unload(false);
            }
            
            ++DownloadFilesCurrent;
            
            _loadedAssetBundles.Add(bundleName, new KeyValuePair<string, AssetBundle>(bundleHash, bundle));
            StoreBundleHash(bundleName, bundleHash);
        }
        
        private void StoreBundleHash(string bundleName, string bundleHash)
        {
            var bundleHashObj = new KeyValuePair<string, int>(bundleHash, 0);
            if (_bundleHashes.ContainsKey(bundleName))
                _bundleHashes[bundleName] = bundleHashObj;
            else
                _bundleHashes.Add(bundleName, bundleHashObj);

            SaveBundledHashes();
        }

        public static void SaveBundledHashes()
        {
            var bundleHashesStr = JsonConvert.SerializeObject(_bundleHashes);
            var assetBundleDependenciesStr = JsonConvert.SerializeObject(_assetBundleDependencies);
            DataSave_GARLEDEX.SaveData(PLAYER_PREFS_BUNDLE_HASHES, bundleHashesStr);
            DataSave_GARLEDEX.SaveData(PLAYER_PREFS_BUNDLE_DEPENDENCIES, assetBundleDependenciesStr);
        }

        public bool HasAssetBundleCached(string bundleName)
        {
            if (_assetBundleDependencies.ContainsKey(bundleName))
            {
                foreach (var dependency in _assetBundleDependencies[bundleName])
                {
                    if (!IsBundleIsCached(dependency))
                        return false;
                }
            }

            return IsBundleIsCached(bundleName);
        }

        private bool IsBundleIsCached(string bundleName)
        {
            if (!_bundleHashes.ContainsKey(bundleName))
                return false;
            
            var bundleHashInfo = _bundleHashes[bundleName];
            // configured cache is missing path
            if (!Caching.IsVersionCached(bundleName, Hash128.Parse(bundleHashInfo.Key)))
                return false;

            // cached bundle is corrupt
            if (bundleHashInfo.Value < 0)
                return false;

            return true;
        }

        public IEnumerator LoadCachedBundle(string bundleName)
        {
            if (_assetBundleDependencies.ContainsKey(bundleName))
            {
                foreach (var dependency in _assetBundleDependencies[bundleName])
                {
                    yield return DownloadBundleInternal(dependency, _bundleHashes[dependency].Key);
                }
            }
            
            yield return DownloadBundleInternal(bundleName, _bundleHashes[bundleName].Key);
        }

        public AssetBundle GetBundle(string bundleName)
        {
            if (_loadedAssetBundles.ContainsKey(bundleName))
                return _loadedAssetBundles[bundleName].Value;

            return null;
        }

        public void ShowNoInternetScreen()
        {
            if (_noInternetInstance != null)
                HideNoInternetScreen();

            _noInternetInstance = Instantiate(_noInternetPrefab, GetScreenParent());

            _downloadErrorDisplay = _noInternetInstance.GetComponent<DownloadErrorDisplay>();
            if (_downloadErrorDisplay != null)
                _downloadErrorDisplay.SetErrorCodeText(_lastDownloadErrorMessage);

            var okButton = _noInternetInstance.GetComponentInChildren<Button>();
            okButton.onClick.AddListener(HideNoInternetScreen);
        }
        
        public void HideNoInternetScreen()
        {
            if (_noInternetInstance == null)
                return;

            Destroy(_noInternetInstance);
            _noInternetInstance = null;
        }
        
        public void ShowDownloadingScreen()
        {
            if (_downloadingInstance != null)
                HideDownloadingScreen();

            _downloadingInstance = Instantiate(original: downloadingPrefab, parent: GetScreenParent());
            _downloadDisplay = _downloadingInstance.GetComponent<DownloadDisplay>();
        }

        public void HideDownloadingScreen()
        {
            if (_downloadingInstance == null)
                return;

            Destroy(_downloadingInstance);
            _downloadingInstance = null;
        }
        
        public void ShowUpdateScreen(bool mandatory, Action onUpdatedCallback)
        {
            if (_updateAvailableInstance != null)
                HideUpdateScreen();

            _updateScreenCloseCallback = onUpdatedCallback;
            _updateAvailableInstance = Instantiate(mandatory ? _mandatoryUpdateAvailablePrefab : _updateAvailablePrefab, GetScreenParent());
        }

        public void HideUpdateScreen()
        {
            if (_updateAvailableInstance == null)
                return;

            Destroy(_updateAvailableInstance);
            _updateAvailableInstance = null;

            _updateScreenCloseCallback?.Invoke();
            _updateScreenCloseCallback = null;
        }
        
        public bool IsShowingAnyScreen()
        {
            return _noInternetInstance != null
                || _downloadingInstance != null;
        }
    }
}
