/*
 * Keeps a per-path cache of asset bundle main assets and a bounded queue of load requests. Load
 * answers from the cache when the path is already there, and otherwise enqueues a request of at
 * most five. Down fetches the request in _currentRequest, caches its main asset and calls its
 * callback. FixedUpdate evicts cache entries while PluginManager.needClear is set, so the two
 * classes share that static flag. Instance returns the first manager that woke; the cache lives
 * only as long as that component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class BundleManager : MonoBehaviour
{    

    #region Instance definition

    //实例化
    static BundleManager _instance = null;

    private const int MAX_QUEUE_LENGTH = 5;

    /// <summary>
    /// A second manager destroys its whole GameObject and leaves the first one as the instance; the
    /// queue is created here, so Load must not run before Awake.
    /// </summary>
    void Awake()
    {
        if(_instance != null){
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        _requestQueue = new Queue<BundleRequest>(MAX_QUEUE_LENGTH);
        _isBusy = true;
    }

    //公共获取实例化方法
    public static BundleManager Instance
    {
        get
        {
			return _instance;
        }
    }
    #endregion

    //请求队列
    private Queue<BundleRequest> _requestQueue;

    //当前请求项
    private BundleRequest _currentRequest;

    //当前资源池
    private Dictionary<string, Bundle> _cache = new Dictionary<string, Bundle>();

    //是否忙碌
    private bool _isBusy;

	/// <summary>
	/// While PluginManager.needClear stays set, each fixed step removes the single entry with the
	/// smallest nealyTime, which is the least recently touched one. It then destroys that entry's
	/// asset, unloads unused resources, forces a collection and lets PluginManager recheck the
	/// flag.
	/// </summary>
	void FixedUpdate()
    {
        if (PluginManager.needClear) {
            var bundles = _cache.OrderBy(pair => pair.Value.nealyTime);

            var bundleItr = bundles.GetEnumerator();
            if (bundleItr.MoveNext()) {
                Destroy(bundleItr.Current.Value.res);
                _cache.Remove(bundleItr.Current.Key);
            }
            Resources.UnloadUnusedAssets();
            GC.Collect();
            PluginManager.CheckNeedClear();          
        }
    }
    
    //启动下载资源
    private IEnumerator Down()
    {
        // Loads the path held in _currentRequest; on an error nothing is cached and the callback
        // is not called.
        var www = new WWW(_currentRequest.path);
        yield return (www);  
        if(www.isDone && string.IsNullOrEmpty(www.error))
        {
            var item = new Bundle();            
            item.nealyTime = Time.time;
            item.count++;
            var assetBundle = www.assetBundle;
            item.res = assetBundle.mainAsset;
            // Unload(false) frees the bundle but keeps mainAsset loaded, so the cached object
            // stays usable.
            assetBundle.Unload(false);
            
            // Dictionary.Add throws if the same path was cached while this download ran.
            this._cache.Add(_currentRequest.path,item);
            if (_currentRequest.callback != null)
            {
                _currentRequest.callback (item.res);
            }
        }
        www.Dispose();
        www = null;

        if (_requestQueue.Count == 0)
        {            
            this._isBusy = true;
        }
        else
        {            
            this._isBusy = false;
        }

    }
    
    /**
     * 加载包
     */
    public void Load(string name, Type type, System.Action<UnityEngine.Object> callback)
    {
        Bundle bundle = null;
        // Cache keys are this full path, so a name always maps to one key.
        string path = "assets/StreamingAssets/asset/" + name;
        if(_cache.TryGetValue(path,out bundle))
        {
            // A cache hit only refreshes the time and count when a callback is given.
            if ((callback != null) )
            {
                bundle.nealyTime = Time.time;
                bundle.count++;
                callback (bundle.res);
            }
            return;
        }
        // When five requests are already waiting, the request is dropped with no callback.
        if (_requestQueue.Count == MAX_QUEUE_LENGTH)
        {                        
            return;
        }            
        //添加到队列
        _requestQueue.Enqueue(new BundleRequest(){path = path, type = type, callback = callback});
        
        //如果当前没有更多请求启动下载       
        if (_requestQueue.Count == 1 && _isBusy)
        {
            this._isBusy = false;
        }
    }
    

    /**
     * 请求对象
     */
    private class BundleRequest
    {                	
        public string path;
        public Action<UnityEngine.Object> callback;
        public Type type;
    }

    /**
     * 资源定义
     */
    private class Bundle
    {								
		public UnityEngine.Object res;
        public float nealyTime;
        public int count;
    }
}
