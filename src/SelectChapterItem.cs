/*
 * Drives one chapter button. It shows a lock sprite while the chapter is locked, enables the
 * button only once the previous chapter's last level is passed, and on click either selects the
 * chapter or opens the unlock panel. The click delegate is built once in Awake, so the same
 * instance is added on enable and removed on disable. InitUI reruns on enable and whenever a
 * chapter-unlock message arrives.
 */
using UnityEngine;

public class SelectChapterItem : MonoBehaviour
{
    public UIButton btnChapter;
    public UISprite sprLock;
    public int ChapterID;

    private EventDelegate _edClickBtnChapter;
    /// <summary>
    /// Keeps the delegate and the Messenger subscription from being added twice or removed when not
    /// added.
    /// </summary>
    private bool _bInitListener = false;
    //------------------------------------------------- methods
    void Awake()
    {
        InitData();
    }

    void OnEnable()
    {
        AddListener();
        InitUI();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    void InitData()
    {
        _edClickBtnChapter = new EventDelegate(OnClickBtnChapter);
    }

    //event handler
    void AddListener()
    {
        if (_bInitListener == true)
            return;

        _bInitListener = true;

        EventDelegate.Add(btnChapter.onClick, _edClickBtnChapter);
        Messenger.AddListener(UIEventType.EN_UI_CHAPTER_UNLOCK, InitUI);
    }
    void RemoveListener()
    {
        if (_bInitListener == false)
            return;

        _bInitListener = false;

        EventDelegate.Remove(btnChapter.onClick, _edClickBtnChapter);
        Messenger.RemoveListener(UIEventType.EN_UI_CHAPTER_UNLOCK, InitUI);
    }

    void OnClickBtnChapter()
    {
        if (ISingleton<UserInfoMgr>.Instance().GetChapterState(ChapterID) == true)
        {
            ISingleton<UserInfoMgr>.Instance().CurrSelectChapterID = ChapterID;
            Messenger.Broadcast(UIEventType.EN_UI_SELECT_CHAPTER_END);

        }
        else
        {
            // A locked chapter is offered for unlock only when every level of the chapter before
            // it is passed; otherwise the click just logs and stops.
            if (ISingleton<UserInfoMgr>.Instance().IsPassedAllLevelByCID(ChapterID-1) == false)
            {
                Logger.e( "上一章节没有全通关" );
                return;
            }

            ChapterConfig cc = ISingleton<ChapterConfigMgr>.Instance().GetChapterConfigByCID(ChapterID);
            if (cc != null)
            {
                string str = ISingleton<LocalizationMgr>.Instance().GetString("UnlockPanel_Content", cc.strName);
                // The unlock panel gets the chapter id, the localized text, and the star and
                // diamond costs, with the diamond cost cast to int.
                ISingleton<UnlockPanelMgr>.Instance().ShowUnlockPanel(cc.nCID, str, cc.nNeedStar, (int)cc.nNeedDiamond);

            }
        }
    }


    void InitUI()
    {
        UserInfoMgr userInfoMgr = ISingleton<UserInfoMgr>.Instance();

        sprLock.gameObject.SetActive(!userInfoMgr.GetChapterState(ChapterID));

        // Chapter 1 has no predecessor, so its enabled state is left as set on the button.
        if(ChapterID>1)
        {
            btnChapter.isEnabled = userInfoMgr.GetLevelPassed(userInfoMgr.GetMaxLevelIDByCID(ChapterID - 1));
        }
    }
}
