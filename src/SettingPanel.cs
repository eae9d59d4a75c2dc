/*
 * Keeps a settings window in step with SoundManager: Awake reads the current music and effect
 * on/off state and volumes into two toggles and two sliders. OnEnable localizes the labels and
 * subscribes the handlers, and OnDisable removes them again. A ticked toggle means that sound is
 * off, so every read and every write negates the toggle value. After a slider's first change,
 * moving it also switches that sound back on and unticks its toggle. Closing saves the volumes
 * before asking UIWindowManager to close the window.
 */
using UnityEngine;
using System.Collections.Generic;
public class SettingPanel:BaseWindow
{
    public UIButton  btnClose;
    public UIButton  btnReset;
    public UIToggle  togMusic;
    public UIToggle  togEffect;
    public UISlider  sliderMusic;
    public UISlider  sliderEffect;


    /// <summary>
    /// The delegates are built once in InitData and reused, so RemoveListener hands
    /// EventDelegate.Remove the same instances that AddListener added.
    /// </summary>
    private EventDelegate _edClickMusic;
    private EventDelegate _edClickEffect;
    private EventDelegate _edClickClose;
    private EventDelegate _edSliderMusicChange;
    private EventDelegate _edSliderEffectChange;
    /// <summary>
    /// This is true while the handlers are attached. AddListener and RemoveListener return early
    /// when it already has their target value, so the += on the reset button never stacks.
    /// </summary>
    private bool _bInitListener;

    /// <summary>
    /// This is set just before the slider is given its stored volume. The first call to the
    /// slider's handler clears it and skips forcing the sound on.
    /// </summary>
    private bool _bInitSliderMusicValue;
    private bool _bInitSliderEffectValue;
  public  UILabel   labTitle;
  public  UILabel   labBtnReset;
    #region unity回调
    void Awake () 
		{
            InitData();
		}
    void OnEnable()
    {
        InitUI();
        AddListener();
    }
    void OnDisable()
    {
        RemoveListener();
    }
#endregion

    #region 初始化
    void InitUI()
    {
       labTitle.text= ISingleton<LocalizationMgr>.Instance().GetString("SettingPanel_Title");
       labBtnReset.text = ISingleton<LocalizationMgr>.Instance().GetString("SettingPanel_buttonReset");
    }
    void InitData()
    {
        _edClickMusic       = new EventDelegate(OnClickMusic);
        _edClickEffect      = new EventDelegate(OnClickEffect);
        _edClickClose       = new EventDelegate(OnClickClose);
        _edSliderMusicChange= new EventDelegate(OnSliderMusicValueChange);
        _edSliderEffectChange = new EventDelegate(OnSliderEffectValueChange);
        // Sound state is read only here in Awake, so reopening the window keeps whatever the
        // controls last showed rather than rereading SoundManager.
        togMusic.value      = !ISingleton<SoundManager>.Instance().IsOpenBackground_;
        togEffect.value     = !ISingleton<SoundManager>.Instance().IsOpenEffect_;
        _bInitSliderMusicValue = true;
        sliderMusic.value   = ISingleton<SoundManager>.Instance().GetMusicVolume();
        _bInitSliderEffectValue = true;
        sliderEffect.value  = ISingleton<SoundManager>.Instance().GetEffectVolume();
    }
    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
       EventDelegate.Add(togMusic.onChange,_edClickMusic);
       EventDelegate.Add(togEffect.onChange,_edClickEffect);
       EventDelegate.Add(btnClose.onClick,_edClickClose);
       EventDelegate.Add(sliderMusic.onChange,_edSliderMusicChange);
       EventDelegate.Add(sliderEffect.onChange,_edSliderEffectChange);
       UIEventListener.Get(btnReset.gameObject).onClick += OnClickReset;
    }
    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
       EventDelegate.Remove(togMusic.onChange,_edClickMusic);
       EventDelegate.Remove(togEffect.onChange,_edClickEffect);
       EventDelegate.Remove(btnClose.onClick,_edClickClose);
       EventDelegate.Remove(sliderMusic.onChange,_edSliderMusicChange);
       EventDelegate.Remove(sliderEffect.onChange,_edSliderEffectChange);
       UIEventListener.Get(btnReset.gameObject).onClick -= OnClickReset;
    }
    #endregion

    #region 按钮点击相应
    void OnClickMusic()
    {
        // Ticked means muted, so an unticked toggle (false) turns background music on.
        ISingleton<SoundManager>.Instance().SetBackgroundOnOrOff(!togMusic.value);
    }
    void OnClickEffect()
    {
        ISingleton<SoundManager>.Instance().SetEffieOnOrOff(!togEffect.value);
    }
    void OnClickClose()
    {
        // Volumes are saved only here, when the window closes.
        ISingleton<SoundManager>.Instance().SaveVolume();
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_SETTING_PANEL, true, true);
    }
    void OnClickReset(GameObject go)
    {
        ISingleton<UserInfoMgr>.Instance().Reset();
    }
    void OnSliderMusicValueChange()
    {
        if (!_bInitSliderMusicValue)
        {
            ISingleton<SoundManager>.Instance().SetBackgroundOnOrOff(true);
            togMusic.value = false;
        }
        _bInitSliderMusicValue = false;
        ISingleton<SoundManager>.Instance().SetMusicVolume(sliderMusic.value);
    }
    void OnSliderEffectValueChange()
    {
        if (!_bInitSliderEffectValue)
        {
            ISingleton<SoundManager>.Instance().SetEffieOnOrOff(true);
            togEffect.value = false;
        }
        _bInitSliderEffectValue = false;
        ISingleton<SoundManager>.Instance().SetEffectVolume(sliderEffect.value);
    }
    #endregion
}
