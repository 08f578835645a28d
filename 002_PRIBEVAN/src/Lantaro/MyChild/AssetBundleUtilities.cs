/*
 * Builds download locations for asset bundles on the current platform. A primary path joins a
 * fixed base address, a platform folder and the bundle name. A fallback base can be replaced at
 * runtime through SetFallbackUrl, which AssetBundleService calls when remote settings update.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace Lantaro.MyChild {
    public class AssetBundleUtilities {
        /// <summary>
        /// The text "Undefined" is the initial value; HasFallbackUrl treats it, and an empty value,
        /// as no fallback.
        /// </summary>
        private static string FALLBACK_URL = "Undefined";
	    private const string URL_NEEDED = "https://assets.example/bundles/";
        private const string DB_URL = "https://assets.example/bundles/";
        
        // prefix the url of the asset with something invalid
        private static bool _simulateBrokenPrimaryUrl = false;

        public const int BUNDLE_VERSION = 0;

        public AssetBundleUtilities(){}
        
        /// <summary>
        /// No reset exists, so once set, every primary path gets the invalid segment until the app
        /// restarts.
        /// </summary>
        public static void SimulateBrokenPrimaryUrl()
        {
            _simulateBrokenPrimaryUrl = true;
        }
        
        public static void SetFallbackUrl(string url)
        {
	        FALLBACK_URL = url;
        }
        
        public static string GetPlatformName()
		{
			return GetPlatformForAssetBundles(Application.platform);
		}

		/// <summary>
		/// Only three platforms are mapped and the rest give null. Interpolating null yields an
		/// empty folder, so a path would contain a double slash.
		/// </summary>
		private static string GetPlatformForAssetBundles(RuntimePlatform platform)
		{
			switch (platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.WindowsPlayer:
					return "Windows";
			    default:
				    return null;
			}
		}
		
		public static bool HasFallbackUrl()
		{
			return !string.IsNullOrEmpty(FALLBACK_URL) && FALLBACK_URL != "Undefined";
		}

		public static string GetPathFromProvidedBundleName(string bundleName)
		{
			return $"{URL_NEEDED}{GetPlatformName()}/{bundleName}";
		}

		/// <summary>
		/// Example on Android: GetPath("fonts") gives the base followed by "Android/fonts"; with
		/// the simulation flag it gives the base, then "InvalidPath/Android/fonts".
		/// </summary>
		public static string GetPath(string bundleName, bool primary = true)
		{
			if (primary)
            {
				if (_simulateBrokenPrimaryUrl)
				    return $"{URL_NEEDED}InvalidPath/{GetPlatformName()}/{bundleName}";
				return $"{URL_NEEDED}{GetPlatformName()}/{bundleName}";
			}

            // The fallback is joined with no separator, so it must end in a slash. HasFallbackUrl
            // is not checked here.
            return FALLBACK_URL + $"{GetPlatformName()}/{bundleName}";
		}
		
		public string GetPathRelativeToDatabase(string bundleName)
		{
			return $"{GetPlatformName()}/{bundleName}";
		}

		public static void PrintManifestDetails(AssetBundleManifest manifest)
		{
			var allBundleNames = manifest.GetAllAssetBundles();

			foreach (var bundleName in allBundleNames)
			{
				var dependencies = manifest.GetAllDependencies(bundleName);

				foreach (var dependency in dependencies)
				{
				}
			}
		}
    }
}
