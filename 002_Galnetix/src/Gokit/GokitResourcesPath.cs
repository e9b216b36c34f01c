/*
 * Maps a resource path to the asset bundle that holds it, and reports download progress for one
 * bundle. ConvertPath tries the path itself with the bundle suffix, then each shorter parent
 * folder in turn, and asks DownloadManager whether it holds that bundle; Progress passes a single
 * url to DownloadManager.
 */
using UnityEngine;

namespace Gokit
{
    public class ResourcesPath
    {
        public string Url = "";
        public static readonly string BUNDLE_SUFFIX = ".assetBundle";
        public string Variant;

        private ResourcesPath(string url, string variant)
        {
            Url = url;
            Variant = variant;
        }

        public static ResourcesPath ConvertPath(string url, string variant = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                Debug.LogError("Failed url is null");
                // Failure comes back as an object whose Url is null rather than as null, so
                // callers must check Url.
                return new ResourcesPath(null, null);
            }
            if (DownloadManager.Instance == null)
            {
                Debug.LogError("Failed DownloadManager.Instance");
                return new ResourcesPath(null, null);
            }

            string[] paths = null;
            if (string.IsNullOrEmpty(variant))
            {
                // Variant defaults to the last path segment and is passed unchanged through every
                // recursive call.
                variant = url;
                paths = variant.Split('/');
                if (paths != null && paths.Length > 0)
                {
                    variant = paths[paths.Length - 1];
                }
            }

            if (DownloadManager.Instance.GetWWW(url + BUNDLE_SUFFIX) != null)
            {
                return new ResourcesPath(url + BUNDLE_SUFFIX, variant);
            }

            paths = url.Split('/');
            string preUrl = string.Empty;
            string curUrl = string.Empty;
            for (int i = 0; i < paths.Length; i++)
            {
                curUrl += paths[i];
                if (i == paths.Length - 1)
                {
                    url = curUrl;
                }
                else
                {
                    preUrl = curUrl;
                    curUrl += "/";
                }
            }

            if (!string.IsNullOrEmpty(preUrl))
            {
                // For example "ui/icons/sword" tries ui/icons/sword.assetBundle, then
                // ui/icons.assetBundle, then ui.assetBundle, with variant "sword" each time; after
                // the single segment preUrl is empty, so the null result is returned.
                return ConvertPath(preUrl, variant);
            }

            return new ResourcesPath(null, null);

        }
    }


    public class DownloadProgress
    {
        public string url = string.Empty;
        public int totalCount = 0;
        public int curCount = 0;

        public float Progress
        {
            get
            {
                return DownloadManager.Instance.ProgressOfBundles(new string[] { url });
            }
        }
    }

}
