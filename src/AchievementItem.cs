/*
 * Shows one achievement row and lets the player claim its diamond reward. SetData stores the given
 * info, fills the labels, sets the claim button from eState and activates the row, which runs
 * OnEnable to apply the language layout and wire the listeners. Claiming shows the reward popup,
 * marks the info kAlreadyGet and saves that state with UserInfoMgr. Drags on the row's slide
 * button are re-broadcast as messages for the panel's swipe paging.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementItemInfo
{
    public int nID = 0;
    public string strTitle = string.Empty;
    public string strContent = string.Empty;
    public AchievementGetType eState = AchievementGetType.kNoGet;
    public int nDiamond = 0;
}

public class AchievementItem : MonoBehaviour
{
    //ID
    public UILabel labID;
    //内容
    public UILabel labContent;
    public UILabel labContentEng;
    //钻石
    public UILabel labDiamond;
    public UILabel labGet;
    public UIButton btnGet;
    public UIButton btnSlide;
    //当前数据
    private AchievementItemInfo _itemInfo = null;
    private bool _bInitListener = false;
    public UILabel labRewardT;


    void Awake()
    {
        InitData();
    }

    void OnEnable()
    {
        initUI();
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    /// <summary>
    /// Chinese shows the bold labContent. Any other language shows the plain labContentEng and
    /// shrinks both it and the reward title.
    /// </summary>
    void initUI()
    {
        labRewardT.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("AchievementPanel_RewardTitle") + "[-]";
        if (ISingleton<LocalizationMgr>.Instance().GetLanguageType() == LanguageType.Chinese)
        {
            labContent.gameObject.SetActive(true);
            labContentEng.gameObject.SetActive(false);
        }
        else
        {
            labContent.gameObject.SetActive(false);
            labContentEng.gameObject.SetActive(true);
            labContentEng.fontSize = 15;
            labContentEng.spacingX = 0;
            labRewardT.fontSize = 16;
            labRewardT.spacingX = 0;
        }
    }

    void InitData()
    {
        
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnGet, OnClickGetBtn, "effect_click_btn");

        UIEventListener.Get(btnSlide.gameObject).onDragStart += OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd += OnClickBtnSlideDragEnd;
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnGet);

        UIEventListener.Get(btnSlide.gameObject).onDragStart -= OnClickBtnSlideDragStart;
        UIEventListener.Get(btnSlide.gameObject).onDragEnd -= OnClickBtnSlideDragEnd;
    }

    /// <summary>
    /// Reads _itemInfo, so SetData must have run first. UpdateUI enables this button only for
    /// kCanGet.
    /// </summary>
    void OnClickGetBtn(GameObject go)
    {
        GetInfo info = new GetInfo();
        info.eType = GetPropType.kDiamond;
        info.nNum = _itemInfo.nDiamond;
        List<GetInfo> listGetInfo = new List<GetInfo>();
        listGetInfo.Add(info);
        ISingleton<GetPanelMgr>.Instance().ShowGetPanel(listGetInfo, null);
        // The state is updated before saving so the button disables at once. The panel's sort
        // order changes only when the panel rebuilds its list.
        _itemInfo.eState = AchievementGetType.kAlreadyGet;
        UpdateUI();
        ISingleton<UserInfoMgr>.Instance().SetAchievementState(_itemInfo.nID, AchievementGetType.kAlreadyGet);
        // Reports the gain with a fixed prefix plus the achievement ID, the amount and the current
        // diamond total.
        SDKController.GetSingleton().GainDiamondDataEye("成就奖励" + _itemInfo.nID, _itemInfo.nDiamond, ISingleton<UserInfoMgr>.Instance().Diamond);
    }

    /// <summary>
    /// kNoGet and kCanGet both show the Sign1 text, but only kCanGet enables the button.
    /// kAlreadyGet shows Sign2 with the button disabled. Does nothing before SetData.
    /// </summary>
    private void UpdateUI()
    {
        if (_itemInfo == null)
            return;
        switch (_itemInfo.eState)
        {
            case AchievementGetType.kNoGet:
            {
                btnGet.isEnabled = false;
                labGet.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("AchievementPanel_Sign1") + "[-]";
                labGet.effectColor = new Color(0f, 0f, 0f, 1f);
                break;
            }
            case AchievementGetType.kCanGet:
            {
                btnGet.isEnabled = true;
                labGet.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("AchievementPanel_Sign1") + "[-]";

                break;
            }
            case AchievementGetType.kAlreadyGet:
            {
                btnGet.isEnabled = false;
                labGet.text = "[b]" + ISingleton<LocalizationMgr>.Instance().GetString("AchievementPanel_Sign2") + "[-]";
                labGet.effectColor = new Color(0f, 0f, 0f, 1f);
                break;
            }
        }
    }

    
    /// <summary>
    /// A null info leaves the row as it was. Activating the row last runs OnEnable if the row was
    /// inactive.
    /// </summary>
    public void SetData(AchievementItemInfo info)
    {
        if (info == null)
            return;
        _itemInfo = info;
        labID.text = "[b]" + info.nID.ToString() + "[-]";
        labContent.text = "[b]" + info.strContent + "[-]";
        labContentEng.text = info.strContent;
        labDiamond.text = "[b]" + info.nDiamond + "[-]";
        UpdateUI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Lets the panel's swipe handler see drags that start on a row.
    /// </summary>
    void OnClickBtnSlideDragStart(GameObject go)
    {
        Messenger.Broadcast<GameObject>(UIEventType.EN_UI_DRAG_START, go);
    }

    void OnClickBtnSlideDragEnd(GameObject go)
    {
        Messenger.Broadcast<GameObject>(UIEventType.EN_UI_DRAG_END, go);
    }
}
