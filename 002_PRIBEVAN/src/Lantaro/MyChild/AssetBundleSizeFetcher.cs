using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Lantaro.MyChild {
    public class AssetBundleSizeFetcher {
        private static UnityWebRequest _fileSizeWebRequest;
        private static Dictionary<string, long> _cachedBundleSizes = new Dictionary<string, long>();
        
        public static bool HasCachedBundleSize(string bundleName)
        {
            return _cachedBundleSizes.ContainsKey(bundleName);
        }
        
        public static long GetCachedBundleSize(string bundleName)
        {
            return _cachedBundleSizes[bundleName];
        }

        public static IEnumerator GetFileSize(string bundleName)
        {
            if(_fileSizeWebRequest != null)
                CancelFileSizeDownload();

            var url = AssetBundleUtilities.GetPath(bundleName);
            _fileSizeWebRequest = UnityWebRequest.Head(url);
            _fileSizeWebRequest.timeout = 2; // 2 seconds
            var request = _fileSizeWebRequest;
#if UNITY_2019
            yield return _fileSizeWebRequest.SendWebRequest();
#else
            yield return _fileSizeWebRequest.Send();
#endif
            if (_fileSizeWebRequest != request)
                yield break;
            if (_fileSizeWebRequest.isError)
            {
                PRIBEVAN.Log.Error("AssetBundle", $"Error getting content length for file: {_fileSizeWebRequest.error}");
			}
			else
			{
				var fileSizeStr = _fileSizeWebRequest.GetResponseHeader("Content-Length");
                var size = Convert.ToInt64(fileSizeStr);

		        if (size == 0)
			    {
                    PRIBEVAN.Log.Error("AssetBundle", $"Got 0 as content-length for bundle: {bundleName}");
				    yield break;
			    }
			    
			    _cachedBundleSizes[bundleName] = size;
			}
        }

        public static void CancelFileSizeDownload()
        {
            _fileSizeWebRequest?.Dispose();
            _fileSizeWebRequest = null;
        }

        public static string GetSizeText(long size)
        {
            var sizeText = SizeSuffix(size);
            var formattedSizeText = $"({sizeText})";
            var sizeTextInParenthesiss = "\n" + formattedSizeText;
            return sizeTextInParenthesiss;
        }

        private static readonly string[] SizeSuffixes = {"bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB"};

        private static string SizeSuffix(Int64 value, int decimalPlaces = 1) {
            if (decimalPlaces < 0) { throw new ArgumentOutOfRangeException("decimalPlaces"); }
            if (value < 0) { return "-" + SizeSuffix(-value,1); }
            if (value == 0) { return string.Format("{0:n" + decimalPlaces + "} bytes", 0); }

            // mag is 0 for bytes, 1 for KB, 2, for MB, etc.
            int mag = (int)Math.Log(value, 1024);

            // 1L << (mag * 10) == 2 ^ (10 * mag) 
            // [i.e. the number of bytes in the unit corresponding to mag]
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // make adjustment when the value is large enough that
            // it would round up to 1000 or more
            if (Math.Round(adjustedSize, decimalPlaces) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:n" + decimalPlaces + "} {1}", 
                adjustedSize, 
                SizeSuffixes[mag]);
        }
    }
}
