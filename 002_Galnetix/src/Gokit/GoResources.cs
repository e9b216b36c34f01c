/*
 * Static front end that loads assets either from Resources or from asset bundles held by
 * DownloadManager, and records them in a cache keyed by path. DownloadConfigFile must succeed
 * first. After that, downloader fetches a list of bundles to disk or to memory, and DownloadBundle
 * fetches one bundle and hands back one asset. The synchronous Load, LoadAll and LoadBundle calls
 * only see bundles DownloadManager already holds. Load and LoadAll add to _resourceCache, and the
 * UnloadAsset overloads and UnloadUnusedAssets remove from it. downloadProgress is shared static
 * state: downloader creates it for disk runs and sets it to null when a run ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Gokit
{
    public class GoResources
    {
        public static bool PatchToMemory { get { return DownloadManager.PatchToMemory; } }
        /// <summary>
        /// Set by downloader for disk runs when UsingProgress is true, and cleared to null when
        /// that run finishes or fails, so readers must check for null.
        /// </summary>
        public static DownloadProgress downloadProgress;
        public static bool UsingProgress = true;

        /// <summary>
        /// Maps a load path to the object Load or LoadAll returned for it. A hit is returned
        /// without looking at the requested type.
        /// </summary>
        private static Dictionary<string, UnityEngine.Object> _resourceCache = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Drives DownloadManager.Init by hand and forwards each yielded value, so the caller's
        /// coroutine waits on them, and stops as soon as ConfigLoaded turns true. The callback gets
        /// true at once if the config is already loaded, and otherwise gets ConfigLoaded as it
        /// stands when Init stops.
        /// </summary>
        public static IEnumerator DownloadConfigFile(Action<bool> callback = null)
        {
            if (DownloadManager.Instance.ConfigLoaded) 
            {
                if( callback != null ) callback(true);
                yield break;
            }

            IEnumerator e = DownloadManager.Instance.Init();
            while (e.MoveNext())
            {
                if (DownloadManager.Instance.ConfigLoaded) break;
                yield return e.Current;
            }

            if (callback != null) callback(DownloadManager.Instance.ConfigLoaded);
        }

        /// <summary>
        /// Without a loaded config this logs and ends without calling the callback, so callers that
        /// wait on the callback must load the config first.
        /// </summary>
        public static IEnumerator downloader(bool toMemory, List<string> downloadList = null, Action<bool> callback = null)
        {
            if (!DownloadManager.Instance.ConfigLoaded)
	        {
                Debug.LogError( "Cannot Load DownloadConfigFile" );
		        yield break;
	        }           

            if (!toMemory && UsingProgress) downloadProgress = new DownloadProgress();
            if (downloadProgress != null) downloadProgress.totalCount = DownloadManager.Instance.BuiltBundles.Length;

            // A null or empty list means every built bundle, e.g. built bundles a and b become the
            // list [a, b].
            if (downloadList == null || downloadList.Count == 0)
            {
                downloadList = new List<string>();
                foreach (var bundle in DownloadManager.Instance.BuiltBundles)
                {
                    downloadList.Add(bundle.name);
                }
            }

            Debug.Log(string.Concat("[DownloadList (", downloadList.Count, ")]"));

            // Bundles are handled one at a time in list order, and the first error stops the whole
            // run.
            foreach (var bundleName in downloadList)
            {
                string url = bundleName + ResourcesPath.BUNDLE_SUFFIX;
                if (downloadProgress != null)	
                {
					downloadProgress.url = url;
					downloadProgress.curCount++;
				}
                
                // Forwarding the inner enumerator's values lets the caller's coroutine wait while
                // the download is in flight.
                IEnumerator e = DownloadManager.Instance.WaitDownload(url);
                while (e.MoveNext())
                    yield return e.Current;
                string errMsg = DownloadManager.Instance.GetError(url);
                if( errMsg == null ) 
                {
                    string strProgress = string.Empty;
                    // E.g. the second of five bundles logs "(2/5) " before its url.
                    if (downloadProgress != null) strProgress = "(" + downloadProgress.curCount + "/" + downloadProgress.totalCount + ") ";

                    if( toMemory )
                    {
                        if (DownloadManager.UseDebug) Debug.Log("[Patch.Memory] " + strProgress + url);
                        DownloadManager.Instance.Debug_InstallToMemory( url );
                    }
                    else  											 
                    {                    
                        if (DownloadManager.UseDebug) Debug.Log("[Patch.Disk] " + strProgress + url);
                        // Disk mode disposes the download's WWW right after a successful download,
                        // where memory mode installs it instead.
                        DownloadManager.Instance.DisposeWWW( url );
                    }
                } 
                else
                {                    
                    // On failure the progress is cleared and callback(false) is the only result.
                    // Bundles fetched earlier in the run are left as they are.
                    downloadProgress = null;
                    DownloadManager.Instance.DisposeWWW( url );
                    if( callback != null ) callback( false );
                    yield break;
                }
            }

            downloadProgress = null;
            DownloadManager.Instance.StopAll();

            if( callback != null ) 
                callback( true );
        }

        /// <summary>
        /// Loads the config if needed, then reuses the bundle's WWW if DownloadManager already has
        /// one and otherwise waits for its download, then loads the asset named by Variant. The
        /// callback only ever receives a non-null asset. On any failure this logs and ends without
        /// calling it.
        /// </summary>
        public static IEnumerator DownloadBundle<T>(string path, Action<T> callback = null) where T : UnityEngine.Object
        {
			if (!DownloadManager.Instance.ConfigLoaded)
			{
	            IEnumerator e = DownloadConfigFile();
	            while (e.MoveNext())
	            {
	                yield return e.Current;
	            }
	            if (!DownloadManager.Instance.ConfigLoaded)
	            {
	                Debug.LogError("Cannot Load DownloadConfigFile");
	                yield break;
	            }
			}

            // The bundle Url selects the WWW, and Variant names the asset loaded from that bundle.
            ResourcesPath resourcesPath = ResourcesPath.ConvertPath( path );
            string url = resourcesPath.Url;

            UnityEngine.WWW www = DownloadManager.Instance.GetWWW( url );

            if (www == null)
            {
                IEnumerator e = DownloadManager.Instance.WaitDownload(url);
                while (e.MoveNext())
                    yield return e.Current;

                if( (www = DownloadManager.Instance.GetWWW( url )) == null )
                {
                    Debug.LogError("Failed GetWWW:" + path);
                    yield break;
                }
            }

			T asset = null;

            // A variant with no extension is tried as a prefab first, e.g. "avoid" tries
            // "avoid.prefab" and then "avoid", while "avoid.png" is looked up only as given.
            if (String.IsNullOrEmpty(System.IO.Path.GetExtension(resourcesPath.Variant)))
                asset = (T)www.assetBundle.LoadAsset(resourcesPath.Variant + ".prefab",typeof(T));

            if( asset == null )
                asset = (T)www.assetBundle.LoadAsset(resourcesPath.Variant,typeof(T));
			
			if (callback != null && asset != null) 
            {
                if (DownloadManager.UseDebug) Debug.Log("GoResources.DownloadBundle:" + resourcesPath.Variant + "," + asset.GetType());
				callback (asset);
			}
            else
            {
                Debug.LogError("Failed DownloadBundle:" + resourcesPath.Variant);
            }
		}

        /// <summary>
        /// Synchronous and never downloads. It returns null when DownloadManager has no instance or
        /// holds no WWW for the bundle, and otherwise uses the same prefab-first lookup as
        /// DownloadBundle.
        /// </summary>
        public static UnityEngine.Object LoadBundle(string path, Type systemTypeInstance)
        {
            if (!DownloadManager.Instance)
            {
                return null;
            }
            ResourcesPath resourcesPath = ResourcesPath.ConvertPath(path);
            string url = resourcesPath.Url;

            UnityEngine.WWW www = DownloadManager.Instance.GetWWW(url);

            if (www == null)
            {
                return null;
            }
            else
            {
                if (String.IsNullOrEmpty(System.IO.Path.GetExtension(resourcesPath.Variant)))
                {
                    var assetEx = www.assetBundle.LoadAsset(resourcesPath.Variant+".prefab", systemTypeInstance);
                    if ( assetEx != null)
                    {
                        return assetEx;
                    }
                }
                return www.assetBundle.LoadAsset(resourcesPath.Variant, systemTypeInstance);
            }            
        }

        /// <summary>
        /// Returns every asset of the given type in a bundle that is already held, or null when the
        /// bundle or DownloadManager is missing. Nothing is cached here.
        /// </summary>
        public static UnityEngine.Object[] LoadBundleAll(string path, Type systemTypeInstance)
        {
            if (!DownloadManager.Instance)
            {
                return null;
            }

            ResourcesPath resourcesPath = ResourcesPath.ConvertPath( path );
            string url = resourcesPath.Url;

            UnityEngine.WWW www = DownloadManager.Instance.GetWWW( url );
            if (www == null)
            {
                return null;
            }
            else
                return www.assetBundle.LoadAllAssets( systemTypeInstance );
        }

        public static T[] LoadBundleAll<T>(string path) where T : UnityEngine.Object
        {
            if (!DownloadManager.Instance)
            {
                return null;
            }

            ResourcesPath resourcesPath = ResourcesPath.ConvertPath( path );
            string url = resourcesPath.Url;

            UnityEngine.WWW www = DownloadManager.Instance.GetWWW( url );
            if (www == null)
            {
                return null;
            }
            else
                return www.assetBundle.LoadAllAssets<T>();
        }

        /// <summary>
        /// Disposes the bundle's WWW and removes its memory install in DownloadManager.
        /// _resourceCache entries taken from this bundle are left in place.
        /// </summary>
        public static void UnloadAssetBundle( string path )
        {
            if (DownloadManager.UseDebug) Debug.Log("GoResources.UnloadAssetBundle:" + path);
            ResourcesPath resourcesPath = ResourcesPath.ConvertPath( path );
            DownloadManager.Instance.DisposeWWW( resourcesPath.Url );
            DownloadManager.Instance.Debug_UnInstallToMemory( resourcesPath.Url );
        }

        public static void UnloadAssetBundleAll()
        {
            if (DownloadManager.UseDebug) Debug.Log("GoResources.UnloadAssetBundleAll");
            DownloadManager.Instance.UnloadAssetBundleAll();
            DownloadManager.Instance.Debug_UnInstallToMemoryAll();
        }

        /// <summary>
        /// Finds the key by value, so if the same object is cached under several paths only the
        /// first matching key is removed. An object that is not in the cache is neither unloaded
        /// nor removed, and an error is logged.
        /// </summary>
        public static void UnloadAsset(UnityEngine.Object assetToUnload)
        {
            if (assetToUnload != null && _resourceCache != null && _resourceCache.ContainsValue(assetToUnload))
            {
                Resources.UnloadAsset(assetToUnload);
                var kvp = _resourceCache.First(kvpItem => kvpItem.Value == assetToUnload); 

                if (!default(KeyValuePair<string, UnityEngine.Object>).Equals(kvp))
                {
                    if (DownloadManager.UseDebug) Debug.Log("GoResources.UnloadAsset:" + kvp.Key);
                    _resourceCache.Remove(kvp.Key);
                    return;
                }
            }
            Debug.LogError("Failed GoResources.UnloadAsset");
        }

        public static void UnloadAsset(string path)
        {
			if (_resourceCache != null && _resourceCache.ContainsKey( path ))
            {
                if (DownloadManager.UseDebug) Debug.Log("GoResources.UnloadAsset:" + path);
                Resources.UnloadAsset(_resourceCache[path]);
                _resourceCache.Remove(path);
                return;
            }

            Debug.LogError( "Failed GoResources.UnloadAsset: " + path );
        }

        /// <summary>
        /// The cache is cleared first so its references no longer keep assets in use. Afterwards
        /// every Load goes back to Resources or bundles.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            if (DownloadManager.UseDebug) Debug.Log("GoResources.UnloadUnusedAssets");
            if (_resourceCache != null) _resourceCache.Clear();
            return Resources.UnloadUnusedAssets();
        }

		public static UnityEngine.Object Load(string path, Type type )
		{
            UnityEngine.Object obj = null;
            if (_resourceCache == null)
            {
                return null;
            }

            // Bare presenter names get their folder, e.g. "LobbyPresenter" becomes
            // "UI/MainMenu/LobbyPresenter", and the expanded path is also the cache key.
            if(path.Equals("CharacterStandPresenter")||
            path.Equals("FooterPresenter")||
            path.Equals("HeaderPresenter")||
            path.Equals("LobbyPresenter")||
            path.Equals("MainMenuPresenter")||
            path.Equals("NeighbourProfilePresenter")||
            path.Equals("RankEntityPresenter")||
            path.Equals("RankPresenter")||
            path.Equals("RankThumbEntityPresenter")||
            path.Equals("SkyBackgroundPresenter")||
            path.Equals("UserProfilePresenter"))
            {
                path = "UI/MainMenu/"+path;
            }


            if(path.Equals("CookieChapterMapPresenter")||
            path.Equals("FloopyChapterMapPresenter")||
            path.Equals("PatritChapterMapPresenter")||
            path.Equals("StoryChapterMapSpotPresenter")||
            path.Equals("StoryChapterStarterPresenter")||
            path.Equals("StoryQuestInfoPresenter")||
            path.Equals("StoryWorldMapPresenter"))
            {
                path = "UI/StoryModeWorldmap/"+path;
            }


			// Resources is tried before bundles. UnityEngine.Object's bool conversion treats null
			// and destroyed objects as false. A failed load is not cached, so the next call tries
			// again.
			if (!_resourceCache.ContainsKey(path))
			{
				if ((obj = Resources.Load(path, type)) == false)
                {
					if ((obj = LoadBundle (path, type)) == false) 
					{
                        return null;
                    }
                }
                _resourceCache.Add(path, obj);
			}
            if (DownloadManager.UseDebug) Debug.Log("GoResources.Load:" + path + "," + _resourceCache[path].GetType());
			return _resourceCache[path];
		}

		/// <summary>
		/// Unlike Load, this tries bundles before Resources. Each object is cached under the path
		/// plus its name, e.g. path "Icons" and object "star" give "Icons/star", the same key a
		/// later Load("Icons/star") checks. A name already cached keeps its first object, but the
		/// returned array still holds every result.
		/// </summary>
		public static UnityEngine.Object[] LoadAll( string path, Type systemTypeInstance )
        {
            UnityEngine.Object[] objs = null; 
            if ((objs = LoadBundleAll(path, systemTypeInstance)) == null)
            {
                if((objs = Resources.LoadAll(path, systemTypeInstance)) == null )
                {
                    return null;
                }
            }

            if (DownloadManager.UseDebug) Debug.LogWarning("GoResources.LoadAll:" + path+"("+objs.Length+")");
            for (int i = 0; i < objs.Length; i++)
            {
                if (_resourceCache == null)
                {
                    return null;
                }

                string assetPath = path + "/" + objs[i].name;

                if( !_resourceCache.ContainsKey(assetPath) )
                {
                    _resourceCache.Add(assetPath, objs[i]);
                    if (DownloadManager.UseDebug) Debug.Log("("+i+")GoResources.LoadAll:" + assetPath);
                }
                else
                {
                    if (DownloadManager.UseDebug) Debug.LogError("(" + i + ")Already Define GoResources.LoadAll:" + assetPath);
                }               
            }

            return objs;
        }

        /// <summary>
        /// Generic twin of LoadAll, with the same bundle-first order and caching rules.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : UnityEngine.Object
        {
            T[] objs = null;
            if ((objs = LoadBundleAll<T>(path)) == null)
            {
                if ((objs = Resources.LoadAll<T>(path)) == null)
                {
                    return null;
                }
            }

            if (DownloadManager.UseDebug) Debug.LogWarning("GoResources.LoadAll:" + path + "(" + objs.Length + ")");
            for (int i = 0; i < objs.Length; i++)
            {
                if (_resourceCache == null)
                {
                    return null;
                }

                string assetPath = path + "/" + objs[i].name;

                if (!_resourceCache.ContainsKey(assetPath))
                {
                    _resourceCache.Add(assetPath, objs[i]);
                    if (DownloadManager.UseDebug) Debug.Log("(" + i + ")GoResources.LoadAll:" + assetPath);
                }
                else
                {
                    if (DownloadManager.UseDebug) Debug.LogError("(" + i + ")Already Define GoResources.LoadAll:" + assetPath);
                }
            }

            return objs;
        }
    }
}
