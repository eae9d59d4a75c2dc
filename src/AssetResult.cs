/*
 * What a bundle download hands to its callback: the loaded AssetBundle (null when the download
 * failed) and the name of the asset to load from it. DownLoadResources keeps one instance and
 * fills it again for every download.
 */
using UnityEngine;

public class AssetResult
{
    public AssetBundle AssetBundleObj;
    public string strName;
}
