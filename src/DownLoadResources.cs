/*
 * Loads assets in two ways: synchronously from Resources, or asynchronously by downloading an
 * asset bundle file. The download route fetches the file with WWW, passes its bytes through
 * UtilityFunction.GetCrypto, loads the result as an AssetBundle from memory, and reports it to a
 * callback with a success or failure code. Instance creates the component on a new persistent
 * GameObject the first time it is asked for. Every public loader first empties Unity's asset
 * bundle cache. The AssetResult variants all fill and pass the one assetResult field, so its
 * contents are overwritten on the next call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DownLoadResources : MonoBehaviour {
    private AssetResult assetResult = new AssetResult();
    public static DownLoadResources instance_ = null;
    
    /// <summary>
    /// Creates the holder object lazily and keeps it across scene loads; only the first call
    /// creates it.
    /// </summary>
    public static DownLoadResources Instance() {
        if (instance_ == null) {
            GameObject resource_download_manager =
                new GameObject("resource_download_manager");
            instance_ =
                resource_download_manager.AddComponent<DownLoadResources>();
            DontDestroyOnLoad(resource_download_manager);
        }
        return instance_;
    }
        
    /// <summary>
    /// On success the callback runs after the bundle is loaded, and its result is not checked. On a
    /// WWW error the callback gets a null bundle and EN_DOWNLOAD_FAILED.
    /// </summary>
    IEnumerator DownLoadAssetBundle(
        string url, Action<AssetBundle, DownLoadResult> onComplete, int version) {
        WWW bundle = new WWW (url);
        yield return bundle;

        if (bundle.isDone && string.IsNullOrEmpty (bundle.error)) {
            Logger.i("下载完成： " + url);            
            byte[] buff = bundle.bytes; 
            buff = UtilityFunction.GetCrypto(buff);
            // The WWW is kept until the bundle finishes loading from the transformed bytes.
            yield return StartCoroutine (LoadBundle (buff, onComplete));
            if(buff!=null){
                buff = null;
            }
            if(bundle != null){
                bundle.Dispose();
                bundle =null;
            }
        } else {            
            Logger.i("下载出错" + bundle.error);     
            bundle.Dispose();
            onComplete (null,DownLoadResult.EN_DOWNLOAD_FAILED);
        }
    }

    /// <summary>
    /// Does the same as the overload above, but tags the shared result with the asset name so that
    /// the callback can tell which request finished.
    /// </summary>
    IEnumerator DownLoadAssetBundle(
        string name, string url, Action<AssetResult, DownLoadResult> onComplete, int version) {
        WWW bundle = new WWW (url);
        yield return bundle;
        
        if (bundle.isDone && string.IsNullOrEmpty (bundle.error)) {

            Logger.i("下载完成： " + url);            
            byte[] buff = bundle.bytes;                        
            buff = UtilityFunction.GetCrypto(buff);
            yield return StartCoroutine (LoadBundle (name,buff, onComplete));
            if(buff!=null){
                buff = null;
            }
            if(bundle != null){
                bundle.Dispose();
                bundle =null;
            }
        } else {            
            Logger.i("下载出错" + bundle.error);  
            bundle.Dispose();
            // The failure result reuses the shared object with a null bundle and the requested
            // name.
            assetResult.AssetBundleObj = null;
            assetResult.strName = name;
            onComplete(assetResult,DownLoadResult.EN_DOWNLOAD_FAILED);
        }
    }

    IEnumerator LoadBundle (
        byte[] decryptedData, Action<AssetBundle,DownLoadResult> onComplete)
    {
        // The load result is reported as EN_DOWNLOAD_SUCESS, whether or not acr.assetBundle is
        // null.
        AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(decryptedData);
        yield return acr;
        onComplete (acr.assetBundle,DownLoadResult.EN_DOWNLOAD_SUCESS);
    }
    
    IEnumerator LoadBundle (
        string name, byte[] decryptedData, Action<AssetResult,DownLoadResult> onComplete)
    {
        AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(decryptedData);
        yield return acr;
        assetResult.AssetBundleObj = acr.assetBundle;
        assetResult.strName = name;
        onComplete (assetResult,DownLoadResult.EN_DOWNLOAD_SUCESS);
    }    
    
    IEnumerator DownLoadEditorResources(
        string assetname, Action<UnityEngine.Object,DownLoadResult> onComplete,
        System.Type type)
    {
        yield return null;
    }
    
    /// <summary>
    /// Resources.Load runs synchronously, so the callback fires before this method returns. A
    /// missing asset still reports success, with a null object.
    /// </summary>
    public void ResourcesDownload(
        string path, Action<UnityEngine.Object,DownLoadResult> onComplete) {
        ClearCaching();        
        var asset = Resources.Load(path); 
        onComplete (asset,DownLoadResult.EN_DOWNLOAD_SUCESS);
        if(asset !=null){
            asset=null;
        }
    }

    public void ResourcesDownload(
        string path, Action<UnityEngine.Object[],DownLoadResult> onComplete ) {
        ClearCaching();
        var assetArray=Resources.LoadAll(path);
        onComplete (assetArray,DownLoadResult.EN_DOWNLOAD_SUCESS);
        if(assetArray!=null){
            assetArray=null;
        }
    }
    
    public void ResourcesDownload<T>(
        string path, Action<T[],DownLoadResult> onComplete ) where T:UnityEngine.Object {
        ClearCaching();
        var assetArray=Resources.LoadAll<T>(path);
        onComplete (assetArray,DownLoadResult.EN_DOWNLOAD_SUCESS);
        if(assetArray!=null){
            assetArray = null;
        }
    }
    
    /// <summary>
    /// The two parts are joined with no separator, so path must end with its own slash if one is
    /// needed.
    /// </summary>
    public void ResourcesDownload(
        string path,string assetname, Action<UnityEngine.Object,DownLoadResult> onComplete) {
        ClearCaching();
        var asset = Resources.Load(path+assetname);
        onComplete (asset,DownLoadResult.EN_DOWNLOAD_SUCESS);
        if(asset !=null){
            asset=null;
        }
    }

    /// <summary>
    /// param is passed through unchanged, so that the caller can match the reply to its request.
    /// </summary>
    public void ResourcesDownload(
        string path,string assetname, object param, Action<UnityEngine.Object,DownLoadResult,object> onComplete) {
        ClearCaching();
        var asset = Resources.Load(path+assetname);
        onComplete (asset,DownLoadResult.EN_DOWNLOAD_SUCESS, param);
        if(asset !=null){
            asset=null;
        }
    }
    
    public void AssetBundleDownload(
        string assetname, Action<AssetBundle,DownLoadResult> onComplete) {
        ClearCaching ();
        // The URL is GlobleConfig.RES_PATH_PRFIX followed by the asset name and ".sxd".
        StartCoroutine (DownLoadAssetBundle (
            GlobleConfig.RES_PATH_PRFIX + assetname + ".sxd", onComplete,
            5));
    }
    
    public void AssetBundleDownload(
        string assetname, Action<AssetResult,DownLoadResult> onComplete) {
        ClearCaching ();
        StartCoroutine (DownLoadAssetBundle (
            assetname, GlobleConfig.RES_PATH_PRFIX + assetname + ".sxd", onComplete,
            5));
    }

    /// <summary>
    /// Caching.CleanCache removes Unity's cached asset bundle files, and every loader calls it
    /// before loading.
    /// </summary>
    public void ClearCaching () {
        Caching.CleanCache ();
    }
}
