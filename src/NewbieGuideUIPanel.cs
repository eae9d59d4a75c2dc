using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GALNELOR;

public class NewbieGuideUIPanel : BaseWindow
{
    #region FIELD
    public List<GameObject> listNewbieGuideUI;    

    private bool _bInitListener = false;

    private UILabel[] labContent = new UILabel[19];
    #endregion

    #region UNITY METHOD
    void Awake()
    {
        for (int i = 1; i <= 19; i++)
        {
            string strPath = "Widget/NewbieGuideUI" + i;
            Transform trans = transform.FindChild(strPath);
            Transform labelTransform = trans.FindChild("sprBg/labContent");
            labContent[i - 1] = labelTransform.GetComponent<UILabel>();
        }
    }

    void OnEnable()
    {
        InitUI();
        AddListener();
        RefreshUI(ISingleton<NewbieGuideUIPanelMgr>.Instance().Index);

        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().HideKTPlayButton();
        }
    }

    void OnDisable()
    {
        RemoveListener();
        DOTween.Kill(this);

        if (SDKController.GetSingleton().bEnableKTPlay)
        {
            ISingleton<ShowKTPlayPanelMgr>.Instance().ShowKTPlayButton();
        }
    }
    #endregion

    #region PRIVATE METHOD
    private void InitUI()
    {
        for (int i = 1; i <= 19; i++)
        {
            string strContentPath = "NewBeeGuidePanelUI_Content" + i;
            labContent[i - 1].text = ISingleton<LocalizationMgr>.Instance().GetString(strContentPath);
        }
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;

        _bInitListener = true;
        for (int i = 0; i < listNewbieGuideUI.Count; ++i )
        {
            UIEventListener.Get(listNewbieGuideUI[i]).onClick += OnClickNewBieGuideUI;
        }
        Messenger.AddListener<int>(RefreshUI, UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT);
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;

        _bInitListener = false;
        for (int i = 0; i < listNewbieGuideUI.Count; ++i)
        {
            UIEventListener.Get(listNewbieGuideUI[i]).onClick -= OnClickNewBieGuideUI;
        }
        Messenger.RemoveListener<int>(RefreshUI, UIEventType.EN_UI_NEWBIEGUIDEUI_NEXT);
    }
    #endregion

    #region CALLBACK METHOD
    void OnClickNewBieGuideUI(GameObject go)
    {
        if (null == go)
            return;

        if (go.name == "NewbieGuideUI1")
        {
            RefreshUI(1);
        }
        if (go.name == "NewbieGuideUI15")
        {
            RefreshUI(15);
        }
        else if (go.name == "NewbieGuideUI17")
        {
        }
    }

    void RefreshUI(int nIndex)
    {
        if (nIndex < 0 || !ISingleton<UserInfoMgr>.Instance().NeedShowNewbieGuideUI)
            return;

        if (nIndex >= listNewbieGuideUI.Count)
        {
            ISingleton<UserInfoMgr>.Instance().NeedShowNewbieGuideUI = false;
            return;
        }
        ISingleton<NewbieGuideUIPanelMgr>.Instance().Index = nIndex;
        DOTween.Kill(this);

        for (int i = 0; i < listNewbieGuideUI.Count; ++i )
        {
            listNewbieGuideUI[i].gameObject.SetActive(nIndex == i);
        }

        if (nIndex == 1)
        {
            SelectLevelPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<SelectLevelPanel>();
            if (selectLevelPanel != null)
            {
                Transform levelBtn = selectLevelPanel.transform.FindChild("Widget/SelectLevel/Level1");
                if (levelBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(levelBtn);
                    originButton.parent = levelBtn.parent;
                    originButton.localPosition = levelBtn.localPosition;
                    originButton.localScale = levelBtn.localScale;
                    originButton.gameObject.SetActive(false);

                    levelBtn.parent = listNewbieGuideUI[1].transform;
                    levelBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    levelBtn.localScale = originButton.localScale;
                    levelBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[1].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(levelBtn.localPosition.x + sprFinger.localSize.x/2, levelBtn.localPosition.y - sprFinger.localSize.y/2, levelBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    levelBtn.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 2)
        {
            MainMenuPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            if (selectLevelPanel != null)
            {
                Transform toggleHeroBtn = selectLevelPanel.transform.FindChild("Widget/Bottom/togSelectHero");
                if (toggleHeroBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(toggleHeroBtn);
                    originButton.parent = toggleHeroBtn.parent;
                    originButton.localPosition = toggleHeroBtn.localPosition;
                    originButton.localScale = toggleHeroBtn.localScale;

                    toggleHeroBtn.parent = listNewbieGuideUI[2].transform;
                    toggleHeroBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    toggleHeroBtn.localScale = originButton.localScale;
                    toggleHeroBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[2].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(toggleHeroBtn.localPosition.x + sprFinger.localSize.x/2, toggleHeroBtn.localPosition.y - sprFinger.localSize.y/2, toggleHeroBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    toggleHeroBtn.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 3)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            if (null != selectHeroPanel)
            {
                Transform remoteUse = selectHeroPanel.transform.FindChild("Widget/Left/ToggleRemote");
                if (null != remoteUse)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(remoteUse);
                    originButton.parent = remoteUse.parent;
                    originButton.localPosition = remoteUse.localPosition;

                    remoteUse.parent = listNewbieGuideUI[3].transform;
                    remoteUse.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[3].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(remoteUse.localPosition.x + sprFinger.localSize.x/2, remoteUse.localPosition.y - sprFinger.localSize.y/2, remoteUse.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    remoteUse.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 4)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            if (null != selectHeroPanel)
            {
                Transform sampleMofan = selectHeroPanel.transform.FindChild("Widget/Right/SelectHeroScrollView/Grid/H_1002");
                if (null != sampleMofan)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(sampleMofan);
                    originButton.parent = sampleMofan.parent;
                    originButton.localPosition = sampleMofan.localPosition;
                    Transform trUsing = originButton.FindChild("imgUsingBg/imgUsing");
                    if (null != trUsing)
                    {
                        trUsing.gameObject.SetActive(true);
                    }
                    UITable uItable = sampleMofan.parent.GetComponent<UITable>();
                    if (null != uItable)
                    {
                        uItable.repositionNow = true;
                    }

                    sampleMofan.parent = listNewbieGuideUI[4].transform;
                    sampleMofan.localPosition = new Vector3(-293f, 117f, 0);
                    sampleMofan.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[4].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(sampleMofan.localPosition.x + sprFinger.localSize.x/2, sampleMofan.localPosition.y - sprFinger.localSize.y/2, sampleMofan.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    sampleMofan.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 5)
        {
            Transform sampleMofan = listNewbieGuideUI[4].transform.FindChild("H_1002");
            if (null != sampleMofan)
            {
                sampleMofan.parent = listNewbieGuideUI[5].transform;

                Transform fingerTransform = listNewbieGuideUI[5].transform.FindChild("sprFinger");
                if (null != fingerTransform)
                {
                    UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                    fingerTransform.localPosition = new Vector3(sampleMofan.localPosition.x + sprFinger.localSize.x/2, sampleMofan.localPosition.y - sprFinger.localSize.y/2-80, sampleMofan.localPosition.z);
                    DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                }
            }
        }
        else if (nIndex == 6)
        {
            MainMenuPanel mainMenuPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            if (null != mainMenuPanel)
            {
                Transform togSelectLevel = mainMenuPanel.transform.FindChild("Widget/Bottom/togSelectLevel");
                if (null != togSelectLevel)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(togSelectLevel);
                    originButton.parent = togSelectLevel.parent;
                    originButton.localPosition = togSelectLevel.localPosition;

                    togSelectLevel.parent = listNewbieGuideUI[6].transform;
                    togSelectLevel.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[6].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(togSelectLevel.localPosition.x + sprFinger.localSize.x/2, togSelectLevel.localPosition.y - sprFinger.localSize.y/2, togSelectLevel.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    togSelectLevel.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 7)
        {
            SelectLevelPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<SelectLevelPanel>();
            if (selectLevelPanel != null)
            {
                Transform levelBtn = selectLevelPanel.transform.FindChild("Widget/SelectLevel/Level2");
                if (levelBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(levelBtn);
                    originButton.parent = levelBtn.parent;
                    originButton.localPosition = levelBtn.localPosition;
                    originButton.localScale = levelBtn.localScale;
                    originButton.gameObject.SetActive(false);

                    levelBtn.parent = listNewbieGuideUI[7].transform;
                    levelBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    levelBtn.localScale = originButton.localScale;
                    levelBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[7].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(levelBtn.localPosition.x + sprFinger.localSize.x / 2, levelBtn.localPosition.y - sprFinger.localSize.y / 2, levelBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    levelBtn.gameObject.SetActive(true);
                }
            }
            ISingleton<UserInfoMgr>.Instance().SetNewbieGuideUIStepNeedShow(2,false);
        }
        else if (nIndex == 8)
        {
            MainMenuPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            if (selectLevelPanel != null)
            {
                Transform toggleHeroBtn = selectLevelPanel.transform.FindChild("Widget/Bottom/togSelectHero");
                if (toggleHeroBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(toggleHeroBtn);
                    originButton.parent = toggleHeroBtn.parent;
                    originButton.localPosition = toggleHeroBtn.localPosition;
                    originButton.localScale = toggleHeroBtn.localScale;

                    toggleHeroBtn.parent = listNewbieGuideUI[8].transform;
                    toggleHeroBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    toggleHeroBtn.localScale = originButton.localScale;
                    toggleHeroBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[8].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(toggleHeroBtn.localPosition.x + sprFinger.localSize.x / 2, toggleHeroBtn.localPosition.y - sprFinger.localSize.y / 2, toggleHeroBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    toggleHeroBtn.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 9)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            if (null != selectHeroPanel)
            {
                Transform remoteUse = selectHeroPanel.transform.FindChild("Widget/Left/ToggleSpell");
                if (null != remoteUse)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(remoteUse);
                    originButton.parent = remoteUse.parent;
                    originButton.localPosition = remoteUse.localPosition;

                    remoteUse.parent = listNewbieGuideUI[9].transform;
                    remoteUse.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[9].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(remoteUse.localPosition.x + sprFinger.localSize.x / 2, remoteUse.localPosition.y - sprFinger.localSize.y / 2, remoteUse.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    remoteUse.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 10)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            if (null != selectHeroPanel)
            {
                Transform sampleMofan = selectHeroPanel.transform.FindChild("Widget/Right/SelectHeroScrollView/Grid/H_1003");
                if (null != sampleMofan)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(sampleMofan);
                    originButton.parent = sampleMofan.parent;
                    originButton.localPosition = sampleMofan.localPosition;
                    Transform trUsing = originButton.FindChild("imgUsingBg/imgUsing");
                    if (null != trUsing)
                    {
                        trUsing.gameObject.SetActive(true);
                    }
                    UITable uItable = sampleMofan.parent.GetComponent<UITable>();
                    if (null != uItable)
                    {
                        uItable.repositionNow = true;
                    }

                    sampleMofan.parent = listNewbieGuideUI[10].transform;
                    sampleMofan.localPosition = new Vector3(-293f, 125f, 0);
                    sampleMofan.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[10].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(sampleMofan.localPosition.x + sprFinger.localSize.x/2, sampleMofan.localPosition.y - sprFinger.localSize.y/2, sampleMofan.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    sampleMofan.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 11)
        {
            Transform sampleMofan = listNewbieGuideUI[10].transform.FindChild("H_1003");
            if (null != sampleMofan)
            {
                sampleMofan.parent = listNewbieGuideUI[11].transform;

                Transform fingerTransform = listNewbieGuideUI[11].transform.FindChild("sprFinger");
                if (null != fingerTransform)
                {
                    UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                    fingerTransform.localPosition = new Vector3(sampleMofan.localPosition.x + sprFinger.localSize.x/2, sampleMofan.localPosition.y - sprFinger.localSize.y/2-80, sampleMofan.localPosition.z);
                    DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                }
            }
        }
        else if (nIndex == 12)
        {
            MainMenuPanel mainMenuPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            if (null != mainMenuPanel)
            {
                Transform togSelectLevel = mainMenuPanel.transform.FindChild("Widget/Bottom/togSelectLevel");
                if (null != togSelectLevel)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(togSelectLevel);
                    originButton.parent = togSelectLevel.parent;
                    originButton.localPosition = togSelectLevel.localPosition;

                    togSelectLevel.parent = listNewbieGuideUI[12].transform;
                    togSelectLevel.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[12].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(togSelectLevel.localPosition.x + sprFinger.localSize.x/2, togSelectLevel.localPosition.y - sprFinger.localSize.y/2, togSelectLevel.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    togSelectLevel.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 13)
        {
            SelectLevelPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<SelectLevelPanel>();
            if (selectLevelPanel != null)
            {
                Transform levelBtn = selectLevelPanel.transform.FindChild("Widget/SelectLevel/Level3");
                if (levelBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(levelBtn);
                    originButton.parent = levelBtn.parent;
                    originButton.localPosition = levelBtn.localPosition;
                    originButton.localScale = levelBtn.localScale;
                    originButton.gameObject.SetActive(false);

                    levelBtn.parent = listNewbieGuideUI[13].transform;
                    levelBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    levelBtn.localScale = originButton.localScale;
                    levelBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[13].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(levelBtn.localPosition.x + sprFinger.localSize.x / 2, levelBtn.localPosition.y - sprFinger.localSize.y / 2, levelBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    levelBtn.gameObject.SetActive(true);
                }
            }
            ISingleton<UserInfoMgr>.Instance().SetNewbieGuideUIStepNeedShow(4, false);
        }
        else if (nIndex == 15)
        {
            SelectLevelPanel selectLevelPanel = UnityEngine.Object.FindObjectOfType<SelectLevelPanel>();
            if (selectLevelPanel != null)
            {
                Transform levelBtn = selectLevelPanel.transform.FindChild("Widget/SelectLevel/Level4");
                if (levelBtn != null)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(levelBtn);
                    originButton.parent = levelBtn.parent;
                    originButton.localPosition = levelBtn.localPosition;
                    originButton.localScale = levelBtn.localScale;
                    originButton.gameObject.SetActive(false);

                    levelBtn.parent = listNewbieGuideUI[15].transform;
                    levelBtn.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    levelBtn.localScale = originButton.localScale;
                    levelBtn.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[15].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(levelBtn.localPosition.x + sprFinger.localSize.x / 2, levelBtn.localPosition.y - sprFinger.localSize.y / 2, levelBtn.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    levelBtn.gameObject.SetActive(true);
                }
            }
            ISingleton<UserInfoMgr>.Instance().SetNewbieGuideUIStepNeedShow(5, false);
        }
        else if (nIndex == 16)
        {
            MainMenuPanel mainMenuPanel = UnityEngine.Object.FindObjectOfType<MainMenuPanel>();
            if (null != mainMenuPanel)
            {
                Transform togSelectHero = mainMenuPanel.transform.FindChild("Widget/Bottom/togSelectHero");
                if (null != togSelectHero)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(togSelectHero);
                    originButton.parent = togSelectHero.parent;
                    originButton.localPosition = togSelectHero.localPosition;
                    originButton.localScale = togSelectHero.localScale;

                    togSelectHero.parent = listNewbieGuideUI[16].transform;
                    togSelectHero.localPosition = originButton.localPosition + originButton.parent.localPosition;
                    togSelectHero.localScale = originButton.localScale;
                    togSelectHero.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[16].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(togSelectHero.localPosition.x + sprFinger.localSize.x / 2, togSelectHero.localPosition.y - sprFinger.localSize.y / 2, togSelectHero.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    togSelectHero.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 17)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            if (null != selectHeroPanel)
            {
                Transform sampleMofan = selectHeroPanel.transform.FindChild("Widget/Right/SelectHeroScrollView/Grid/H_1007");
                if (null != sampleMofan)
                {
                    Transform originButton = UnityEngine.Object.Instantiate<Transform>(sampleMofan);
                    originButton.parent = sampleMofan.parent;
                    originButton.localPosition = sampleMofan.localPosition;
                    UITable uItable = sampleMofan.parent.GetComponent<UITable>();
                    if (null != uItable)
                    {
                        uItable.repositionNow = true;
                    }

                    sampleMofan.parent = listNewbieGuideUI[17].transform;
                    sampleMofan.localPosition = new Vector3(-293f, -88f, 0);
                    sampleMofan.gameObject.SetActive(false);

                    Transform fingerTransform = listNewbieGuideUI[17].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(sampleMofan.localPosition.x + sprFinger.localSize.x / 2, sampleMofan.localPosition.y - sprFinger.localSize.y / 2, sampleMofan.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    sampleMofan.gameObject.SetActive(true);
                }
            }
        }
        else if (nIndex == 18)
        {
            SelectHeroPanel selectHeroPanel = UnityEngine.Object.FindObjectOfType<SelectHeroPanel>();
            Transform sampleMofan = selectHeroPanel.transform.FindChild("Widget/Right/SelectHeroScrollView/Grid/H_1007");
            if (null != sampleMofan)
            {
                Transform trUIThreeDTexture = sampleMofan.FindChild("imgNameBg");
                if (null != trUIThreeDTexture)
                {
                    trUIThreeDTexture.gameObject.SetActive(false);
                }

                Transform trBtnBuy = sampleMofan.FindChild("btnBuy");
                if (null != trBtnBuy)
                {
                    trBtnBuy.gameObject.SetActive(true);
                }

                Transform trBtnDemo = sampleMofan.FindChild("btnDemo");
                if (null != trBtnDemo)
                {
                    trBtnDemo.gameObject.SetActive(true);
                }
            }

            UITable uItable = null != sampleMofan ? sampleMofan.parent.GetComponent<UITable>() : null;
            if (null != uItable)
            {
                uItable.Reposition();
            }

            UIScrollBar uiScrollBar = null != sampleMofan ? sampleMofan.parent.parent.parent.FindChild("Scrollbar").GetComponent<UIScrollBar>() : null;
            if (null != uiScrollBar)
            {
                uiScrollBar.value = 1;
            }

            UIScrollView uiScrollView = null != sampleMofan ? sampleMofan.parent.parent.GetComponent<UIScrollView>() : null;
            if (null != uiScrollView)
            {
                uiScrollView.UpdatePosition();
            }

            Transform originTransform = listNewbieGuideUI[17].transform.FindChild("H_1007");
            if(null != originTransform)
            {
                originTransform.parent = listNewbieGuideUI[18].transform;
                originTransform.localPosition = new Vector3(-293f, -97f, 0);
                int count = originTransform.childCount;
                for (int i = 0; i < count; ++i )
                {
                    Transform child = originTransform.GetChild(i);
                    child.gameObject.SetActive(false);
                }
                Transform transformDemo = originTransform.transform.FindChild("btnDemo");
                if (null != transformDemo)
                {
                    Transform fingerTransform = listNewbieGuideUI[18].transform.FindChild("sprFinger");
                    if (null != fingerTransform)
                    {
                        UISprite sprFinger = fingerTransform.GetComponent<UISprite>();
                        fingerTransform.localPosition = new Vector3(originTransform.localPosition.x + sprFinger.localSize.x/2, originTransform.localPosition.y - sprFinger.localSize.y/2 - 100, originTransform.localPosition.z);
                        DOTween.To(value => { sprFinger.spriteName = value > 0.5f ? "newbieguide_finger_1" : "newbieguide_finger_2"; }, 1f, 0f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetUpdate(true).SetId(this);
                    }

                    transformDemo.gameObject.SetActive(true);
                }
            }

            ISingleton<UserInfoMgr>.Instance().SetNewbieGuideUIStepNeedShow(6, false);
        }
    }
    #endregion
}

#if false // A second NewbieGuideUIPanelMgr; the one built is in NewbieGuideUIPanelMgr.cs.
public class NewbieGuideUIPanelMgr : Singleton<NewbieGuideUIPanelMgr>
{
    #region FIELD
    public int Index = 0;
    #endregion
}
#endif
