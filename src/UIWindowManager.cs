/*
 * Manages the UI windows through three collections: a fixed table from UIWindowID to prefab name,
 * a cache of created window instances (totalWindow_) and the list now on screen (activeWindow_). A
 * window is shown from one of three sources: its cached instance, a prefab GameResourceManager
 * already holds, or a fresh download. The new-instance paths parent the object under "UI Root" and
 * record it in both collections. ShowWindow replaces what is on screen, AddShowWindow stacks one
 * window on top, and CloseWindow and CloseActiveWindow hide or destroy windows. The constructor
 * looks up "UI Root", so the scene must contain it when the singleton is first created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWindowManager : ISingleton<UIWindowManager>
{
    public GameObject uiRoot_;
    public GameObject uiLogin_;
    public Dictionary<string, GameObject> NewbieGuideObjList = new Dictionary<string, GameObject>();

    private List<BaseWindow> activeWindow_ = new List<BaseWindow>();    // 显示出来的界面窗口   当前显示出来的界面窗口，添加到此变量中
    /// <summary>
    /// Holds one instance per window ID, keyed by each window's own windowID_. Entries leave only
    /// through CloseWindow or CloseActiveWindow with clearing.
    /// </summary>
    private Dictionary<UIWindowID, BaseWindow> totalWindow_ = new Dictionary<UIWindowID, BaseWindow>();

    /// <summary>
    /// Filled once in the constructor. A ShowWindow or AddShowWindow call whose ID is missing here
    /// and not cached throws KeyNotFoundException at the indexer.
    /// </summary>
    private Dictionary<UIWindowID, string> windowsPathDict_ = new Dictionary<UIWindowID, string>();

    public UIWindowManager()
    {
        // GameObject.Find returns null when no active object has this name. Every new window is
        // parented to uiRoot_.
        uiRoot_ = GameObject.Find("UI Root");

        windowsPathDict_.Add(UIWindowID.EN_UIWID_LOGIN_PANEL, UIResourcePath.UI_LOGIN_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_LOADING_PANEL, UIResourcePath.UI_LOADING_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_BATTLE_PANEL, UIResourcePath.UI_BATTLE_PANEL);
        
		windowsPathDict_.Add(UIWindowID.EN_UIWID_MAINSCENE_PANEL, UIResourcePath.UI_MAINSCENE_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_SELECTHERO_PANEL, UIResourcePath.UI_SELECTHERO_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_SELECTLEVEL_PANEL, UIResourcePath.UI_SELECTLEVEL_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_RESULT_PANEL, UIResourcePath.UI_RESULT_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_SETTING_PANEL, UIResourcePath.UI_SETTING_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_BUYDIAMOND_PANEL, UIResourcePath.UI_BUYDIAMOND_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_BUYPOWER_PANEL, UIResourcePath.UI_BUYPOWER_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_PAUSE_PANEL, UIResourcePath.UI_PAUSE_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_LOGINREWARD_PANEL, UIResourcePath.UI_LOGINREWARD_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_ACHIEVEMENT_PANEL, UIResourcePath.UI_ACHIEVEMENT_PANEL);
        
		windowsPathDict_.Add(UIWindowID.EN_UIWID_NEWBIEGUIDE_PANEL,UIResourcePath.UI_NEWBIEGUIDE_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_UNLOCK_PANEL, UIResourcePath.UI_UNLOCK_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_CUTSCENES_PANEL, UIResourcePath.UI_CUTSCENES_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_ALBUM_PANEL, UIResourcePath.UI_ALBUM_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_SHOP_PANEL, UIResourcePath.UI_SHOP_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_GET_PANEL, UIResourcePath.UI_GET_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_BUYKEY_PANEL, UIResourcePath.UI_BUYKEY_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_MAINMENU_PANEL, UIResourcePath.UI_MAINMENU_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_HERODETAIL_PANEL, UIResourcePath.UI_HERODETAIL_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_GOLDFINGER_PANEL, UIResourcePath.UI_GOLDFINGER_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL, UIResourcePath.UI_NEWBIEGUIDEUI_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_TIPS_PANEL, UIResourcePath.UI_TIPS_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_TEXT_TIPS_PANEL, UIResourcePath.UI_TEXTTIPS_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_STORYANIM_PANEL, UIResourcePath.UI_STORYANIM_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_EXIT_PANEL, UIResourcePath.UI_EXIT_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_KTPLAY_PANEL, UIResourcePath.UI_KTPLAY_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_ABOUT_PANEL, UIResourcePath.UI_ABOUT_PANEL);

        windowsPathDict_.Add(UIWindowID.EN_UIWID_GIFT_PANEL, UIResourcePath.UI_GIFT_PANEL);

		windowsPathDict_.Add(UIWindowID.EN_UIWID_STORY_PANEL, UIResourcePath.UI_STORYUI_PANEL);

    }


    public void InitUI()
    {
        LoadAllUIResource();
    }

    /// <summary>
    /// Copies every registered panel found in the bundle into the resource cache under its path
    /// name. Unload(false) then frees the bundle but keeps the loaded assets alive. The completion
    /// event is broadcast whether or not the download succeeded.
    /// </summary>
    private void AssetBundleCompleteCallBack(AssetBundle obj, DownLoadResult result)
    {
        if (obj != null && result == DownLoadResult.DOWNLOAD_SUCCESS)
        {
            foreach (KeyValuePair<UIWindowID, string> pair in windowsPathDict_)
            {
                if (obj.Contains(pair.Value))
                {
                    UnityEngine.Object loadobj = obj.LoadAsset(pair.Value);
                    ISingleton<GameResourceManager>.Instance().AddUIAssetBundle(pair.Value, loadobj);
                }
            }
            obj.Unload(false);
        }

        //检查UI资源是否已经下载完毕
        Messenger.Broadcast(SystemEventType.EN_UI_RESCOURSE_COMPLETE);
    }

    //加载所有的UI
    private void LoadAllUIResource()
    {
        // Requests every registered prefab and caches each successful result under its path name;
        // failed results are dropped without any report.
        foreach (KeyValuePair<UIWindowID, string> pair in windowsPathDict_)
        {
            DownLoadResources.Instance().ResourcesDownload("Prefabs/UI/", pair.Value, (obj, result) =>
                {
                    if (result == DownLoadResult.DOWNLOAD_SUCCESS)
                    {
                        ISingleton<GameResourceManager>.Instance().AddUIAssetBundle(pair.Value, obj);
                    }
                });
        }

        //检查UI资源是否已经下载完毕
        Messenger.Broadcast(SystemEventType.EN_UI_RESCOURSE_COMPLETE);
    }

    /// <summary>
    /// Instantiates a cached prefab on the UI layer under uiRoot_ and shows it together with every
    /// window in activeWindow_; no depth is set. The prefab root must carry a BaseWindow, because
    /// its windowID_ becomes the cache key.
    /// </summary>
    private void DownLoadCallBack(UnityEngine.Object obj)
    {
        GameObject loginObject = GameObject.Instantiate(obj) as GameObject;
        loginObject.layer = LayerMask.NameToLayer("UI");

        UtilityFunction.SetParentAndResetSetScale(loginObject, uiRoot_);
        BaseWindow window = loginObject.GetComponent<BaseWindow>();
        AddToActiveWindow(window);
        ShowActiveWindow();


        AddToTaotalWindow(window);
    }

    /// <summary>
    /// Caches the download under obj.name, but ShowWindow looks the cache up by the path string. A
    /// later show therefore reuses the prefab only when the asset name equals its UIResourcePath
    /// constant.
    /// </summary>
    private void ResourceDownLoadCallBack(UnityEngine.Object obj, DownLoadResult result)
    {
        if (obj != null && result == DownLoadResult.DOWNLOAD_SUCCESS)
        {
            ISingleton<GameResourceManager>.Instance().AddUIAssetBundle(obj.name, obj);

            GameObject loginObject = GameObject.Instantiate(obj) as GameObject;
            loginObject.layer = LayerMask.NameToLayer("UI");

            UtilityFunction.SetParentAndResetSetScale(loginObject, uiRoot_);
            BaseWindow window = loginObject.GetComponent<BaseWindow>();
            AddToActiveWindow(window);
            ShowActiveWindow();


            AddToTaotalWindow(window);
        }
    }

    /// <summary>
    /// Stacks a new window over the current ones and shows only that window. A nonzero count
    /// becomes the depth; otherwise the depth is 10 per active window plus 10, so with 2 active
    /// windows the new one gets 30. bUIHigh moves the root and its children to the UIHigh layer.
    /// </summary>
    private void ADDDownLoadCallBack(UnityEngine.Object obj, int count = 0, bool bUIHigh = false)
    {
        if (obj != null)
        {

            GameObject loginObject = GameObject.Instantiate(obj) as GameObject;
            UtilityFunction.SetParentAndResetSetScale(loginObject, uiRoot_);

            BaseWindow window = loginObject.GetComponent<BaseWindow>();


            if (count != 0)
            {
                window.SetDepth(count);
            }
            else
            {
                window.SetDepth(activeWindow_.Count * 10 + 10);
            }

            if (bUIHigh)
            {
                window.gameObject.layer=LayerMask.NameToLayer("UIHigh");

                // GetComponentsInChildren includes the root itself and, without includeInactive,
                // skips inactive children, so those children keep their old layer.
                Transform[] tfArr = window.transform.GetComponentsInChildren<Transform>();
                foreach (Transform tfChild in tfArr)
                {
                    tfChild.gameObject.layer = LayerMask.NameToLayer("UIHigh");
                }
            }

            AddToActiveWindow(window);
       
            window.ShowWindow();
          
            AddToTaotalWindow(window);
        }
    }

    /// <summary>
    /// This overload is for download callbacks that pass the depth as an object, and (int)param
    /// throws unless param is a boxed int. It caches under obj.name and never applies the UIHigh
    /// layer.
    /// </summary>
    private void ADDDownLoadCallBack(UnityEngine.Object obj, DownLoadResult result, object param)
    {
        int count = (int)param;
        if (obj != null && result == DownLoadResult.DOWNLOAD_SUCCESS)
        {
            ISingleton<GameResourceManager>.Instance().AddUIAssetBundle(obj.name, obj);


            GameObject loginObject = GameObject.Instantiate(obj) as GameObject;
            UtilityFunction.SetParentAndResetSetScale(loginObject, uiRoot_);
            
            BaseWindow window = loginObject.GetComponent<BaseWindow>();
            
            if(count != 0)
            {
                window.SetDepth(count);
            }
            else
            {
                window.SetDepth(activeWindow_.Count * 10 + 10);
            }

            AddToActiveWindow(window);
            window.ShowWindow();
            AddToTaotalWindow(window);
            
        }
    }


    /// <summary>
    /// Replaces what is on screen: CloseActiveWindow hides, or with isclear destroys, every active
    /// window except the three exempt IDs, then empties activeWindow_. Only the cached branch below
    /// uses bUIHigh and bPlayOpenTween.
    /// </summary>
    public void ShowWindow(UIWindowID windowID, bool isclear = false, bool bUIHigh = false, bool bPlayOpenTween = true, bool bPlayCloseTween = true)
    {
        CloseActiveWindow(isclear, bPlayCloseTween);

        if (totalWindow_.ContainsKey(windowID))
        {
            BaseWindow baseWindow = totalWindow_[windowID];

            if (bUIHigh)
            {
                baseWindow.gameObject.layer = LayerMask.NameToLayer("UIHigh");

                Transform[] tfArr = baseWindow.transform.GetComponentsInChildren<Transform>();
                foreach (Transform tfChild in tfArr)
                {
                    tfChild.gameObject.layer = LayerMask.NameToLayer("UIHigh");
                }
            }

            // activeWindow_ was just cleared, so its count is 0 and the depth set here is 0.
            baseWindow.SetDepth(activeWindow_.Count * 10);

            AddToActiveWindow(totalWindow_[windowID]);
            // Shows every window in activeWindow_, which at this point holds only this one.
            ShowActiveWindow(bPlayOpenTween);
        }
        else
        {
            // The prefab is found in GameResourceManager or, failing that, downloaded. With a
            // download, the callback instantiates and shows the window later rather than before
            // this method returns.
            if (ISingleton<GameResourceManager>.Instance().GetUIAssetBundleObj(windowsPathDict_[windowID]) == null)
            {
                DownLoadResources.Instance().ResourcesDownload("Prefabs/UI/",
                    windowsPathDict_[windowID],
                    ResourceDownLoadCallBack);
            }
            else
            {
                DownLoadCallBack(ISingleton<GameResourceManager>.Instance().GetUIAssetBundleObj(windowsPathDict_[windowID]));
            }
        }
    }

    /// <summary>
    /// Keeps activeWindow_ free of duplicates, so a window shown twice is counted once for depth.
    /// </summary>
    private void AddToActiveWindow(BaseWindow window)
    {
        if (!activeWindow_.Contains(window))
        {
            activeWindow_.Add(window);
        }
    }

    /// <summary>
    /// The first instance registered for an ID stays cached; a second instance with the same
    /// windowID_ is shown but not stored.
    /// </summary>
    private void AddToTaotalWindow(BaseWindow window)
    {
        if (!totalWindow_.ContainsKey(window.windowID_))
        {
            totalWindow_.Add(window.windowID_, window);
        }
    }

    /// <summary>
    /// Adds a window without closing the others. A nonzero count becomes the depth; otherwise a
    /// cached window gets 10 per active window, counted before it is added, so with 3 active
    /// windows it gets 30.
    /// </summary>
    public void AddShowWindow(UIWindowID windowID, int count = 0, bool bUIHigh = false, bool bPlayTween = true)
    {
        if (totalWindow_.ContainsKey(windowID))
        {
            BaseWindow baseWindow = totalWindow_[windowID];
            if (count != 0)
            {
                baseWindow.SetDepth(count);
            }
            else
            {
                baseWindow.SetDepth(activeWindow_.Count * 10);
            }
            if (bUIHigh)
            {
                baseWindow.gameObject.layer = LayerMask.NameToLayer("UIHigh");

                Transform[] tfArr = baseWindow.transform.GetComponentsInChildren<Transform>();
                foreach (Transform tfChild in tfArr)
                {
                    tfChild.gameObject.layer = LayerMask.NameToLayer("UIHigh");
                }
            }

            AddToActiveWindow(baseWindow);

            
            baseWindow.ShowWindow(true, bPlayTween);
            AddToTaotalWindow(baseWindow);
        }
        else
        {
            if (ISingleton<GameResourceManager>.Instance().GetUIAssetBundleObj(windowsPathDict_[windowID]) == null)
            {
                // count travels through the download as param and comes back cast to int. bUIHigh,
                // which param cannot carry, is captured by the lambda instead.
                DownLoadResources.Instance().ResourcesDownload("Prefabs/UI/",
                    windowsPathDict_[windowID], count, (obj, result, param) =>
                    {
                        if (obj != null && result == DownLoadResult.DOWNLOAD_SUCCESS)
                        {
                            ISingleton<GameResourceManager>.Instance().AddUIAssetBundle(obj.name, obj);
                            ADDDownLoadCallBack(obj, (int)param, bUIHigh);
                        }
                    });
            }
            else
            {
                ADDDownLoadCallBack(ISingleton<GameResourceManager>.Instance().GetUIAssetBundleObj(windowsPathDict_[windowID]), count, bUIHigh);
            }
        }
    }


    /// <summary>
    /// Null entries are skipped; a destroyed Unity window also compares equal to null.
    /// </summary>
    private void ShowActiveWindow(bool bPlayTween = true)
    {
        foreach (BaseWindow window in activeWindow_)
        {
            if (window != null)
            {
                window.ShowWindow(true, bPlayTween);
            }
        }
    }

    /// <summary>
    /// Removes the first active entry with this ID. The break matters: removing from a List and
    /// continuing the foreach would make the next step throw. Without isClear the instance is
    /// hidden and kept for reuse. With isClear it is destroyed and dropped from the cache, so the
    /// next show instantiates or downloads it again.
    /// </summary>
    public void CloseWindow(UIWindowID windowID, bool isClear = false, bool bPlayTween = true)
    {
        foreach (BaseWindow window in activeWindow_)
        {
            if (window.windowID_ == windowID)
            {
                activeWindow_.Remove(window);
                break;
            }
        }

        if (isClear)
        {
            if (totalWindow_.ContainsKey(windowID))
            {
                totalWindow_[windowID].DestroyWindow(bPlayTween);
                totalWindow_.Remove(windowID);
            }
        }
        else
        {
            if (totalWindow_.ContainsKey(windowID))
            {
                BaseWindow baseWindow = totalWindow_[windowID];
                baseWindow.ShowWindow(false, bPlayTween);
            }
        }

    }


    /// <summary>
    /// Reads the cached instance's activeSelf rather than membership in activeWindow_. An ID never
    /// created or already cleared reads as false, and activeSelf ignores whether a parent is
    /// inactive.
    /// </summary>
    public bool IsActiveWindow(UIWindowID windowID)
    {
        if (totalWindow_.ContainsKey(windowID))
        {
            if (totalWindow_[windowID].gameObject.activeSelf)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Hides every active window except the main menu, the UI newbie guide and the KTPLAY ID. With
    /// isclear, each hidden window is also destroyed and removed from totalWindow_.
    /// </summary>
    public void CloseActiveWindow(bool isclear = false, bool bPlayTween = true)
    {
        foreach (BaseWindow window in activeWindow_)
        {
            if (window != null)
            {
                if (window.windowID_ != UIWindowID.EN_UIWID_MAINMENU_PANEL && window.windowID_ != UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL && window.windowID_ != UIWindowID.EN_UIWID_KTPLAY_PANEL)
                {
                    window.ShowWindow(false, bPlayTween);
                    if (isclear)
                    {
                        if (totalWindow_.ContainsKey(window.windowID_))
                        {
                            if (window.windowID_ != UIWindowID.EN_UIWID_MAINMENU_PANEL && window.windowID_ != UIWindowID.EN_UIWID_NEWBIEGUIDEUI_PANEL && window.windowID_ != UIWindowID.EN_UIWID_KTPLAY_PANEL)
                            {
                                window.DestroyWindow(bPlayTween);
                                totalWindow_.Remove(window.windowID_);
                            }
                        } 
                    }
               
                }

                

            }
        }
        // The list is cleared only after the loop, which keeps the foreach valid. The three exempt
        // windows stay visible but leave activeWindow_, so later depth counts leave them out.
        activeWindow_.Clear();
    }

    
    
}
