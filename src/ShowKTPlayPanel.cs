/*
 * The KTPlay community button, a window kept over the others. ShowKTPlayPanelMgr shows or hides
 * the button (EN_UI_SDK_KTPLAY_BUTTON_STATE); a click opens the community through SDKController.
 * An unread-activity notice (EN_UI_SDK_KYPLAY_STATUS) lights the red point until the next click.
 */
using UnityEngine;

public class ShowKTPlayPanel : BaseWindow
{
    public UIButton btnKTPlay;
    public GameObject goRedPoint;

    private bool _bInitListener;

    void Awake()
    {
        goRedPoint.SetActive(false);
    }

    void OnEnable()
    {
        AddListener();
    }

    void OnDisable()
    {
        RemoveListener();
    }

    private void AddListener()
    {
        if (_bInitListener)
            return;
        _bInitListener = true;
        UtilityFunction.AddButtonClickListener(btnKTPlay, OnClickBtnKTPlay, "effect_click_btn");
        Messenger.AddListener<bool>(OnKTPlayButtonState, UIEventType.EN_UI_SDK_KTPLAY_BUTTON_STATE);
        Messenger.AddListener(OnKTPlayStatus, UIEventType.EN_UI_SDK_KYPLAY_STATUS);
    }

    private void RemoveListener()
    {
        if (!_bInitListener)
            return;
        _bInitListener = false;
        UtilityFunction.RemoveButtonClickListener(btnKTPlay);
        Messenger.RemoveListener<bool>(OnKTPlayButtonState, UIEventType.EN_UI_SDK_KTPLAY_BUTTON_STATE);
        Messenger.RemoveListener(OnKTPlayStatus, UIEventType.EN_UI_SDK_KYPLAY_STATUS);
    }

    void OnClickBtnKTPlay(GameObject go)
    {
        goRedPoint.SetActive(false);
        SDKController.GetSingleton().OnShowKTPlay();
    }

    void OnKTPlayButtonState(bool bShow)
    {
        btnKTPlay.gameObject.SetActive(bShow);
    }

    void OnKTPlayStatus()
    {
        goRedPoint.SetActive(true);
    }
}
