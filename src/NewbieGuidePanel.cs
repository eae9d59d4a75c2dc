/*
 * Shows a full-screen tutorial panel for whichever guide NewbieGuidePanelMgr currently holds, and
 * resumes play when the player presses Continue. Each time the panel is enabled it fills every
 * label with localized text and registers the button. It then shows only the child panel whose
 * index matches the current guide and starts that guide's animations. The animations are NGUI
 * alpha fades plus a looping DOTween that flips a finger sprite and fires a click particle.
 * Continue clears the manager's flags, unpauses the game, empties the hero's effect attachment
 * points and kills the looping tween; disabling the panel removes the listener and stops the
 * tweens.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class NewbieGuidePanel : BaseWindow
{
    #region 属性
    /// <summary>
    /// Continue button; its click handler is registered in AddListener and removed in
    /// RemoveListener, so it only responds while the panel is enabled.
    /// </summary>
    public UIButton btnContinue;

    /// <summary>
    /// Finger sprites, one per animated guide; PlayTween swaps each one's spriteName between two
    /// frames and places psClick over it.
    /// </summary>
    public UISprite sprMoveAndJumpFinger;
    public UISprite sprAttackAndDestroyFinger;
    public UISprite sprPushStoneFinger;
    public UISprite sprGearFinger;
    public UISprite sprAttackFinger;
    public UISprite sprRopeFinger;
    public UISprite sprMagicFinger;
    public UISprite sprChangeHeroFinger;
    public UISprite sprContinuousRopeFinger;

    /// <summary>
    /// NGUI alpha fades for a guide; PlayTween resets each one and plays it forward so the fade
    /// restarts from its first frame every time the panel opens.
    /// </summary>
    public List<TweenAlpha> tweenMoveAndJumpList;
    public List<TweenAlpha> tweenPushStoneList; 
    public List<TweenAlpha> tweenCannonList;
    public List<TweenAlpha> tweenRopeList;
    public List<TweenAlpha> tweenContinuousRopeList;

    /// <summary>
    /// True while the Continue listener is registered; AddListener and RemoveListener check it so
    /// the handler is never added twice or removed when absent.
    /// </summary>
    private bool _bInitListener = false;
    /// <summary>
    /// Offset subtracted from psClick's local position after it is moved onto a finger: local x
    /// drops by 18 and local y rises by 31.
    /// </summary>
    private Vector3 v3ClickEffectOffset = new Vector3(18, -31);
    #endregion


    /// <summary>
    /// Indexed by the integer value of NewbieGuideType, so element order must match the enum;
    /// OnEnable activates exactly the element whose index equals the current guide.
    /// </summary>
    public GameObject[] goNewbieGuidePanel;
    /// <summary>
    /// Shared click effect that every finger animation moves and replays; it starts hidden on each
    /// enable.
    /// </summary>
    public ParticleSystem psClick;


    #region Text
    public UILabel labMoveAndJumpTitle;
    public UILabel labMoveAndJumpContent;
    public UILabel labTrapTitle;
    public UILabel labTrapContent;
    public UILabel labAttackAndDestoryTitle;
    public UILabel labAttackAndDestoryContent;
    public UILabel labPushStoneTitle;
    public UILabel labPushStoneContent;
    public UILabel labCannonTitle;
    public UILabel labCannonContent;
    public UILabel labGearTitle;
    public UILabel labGearContent;
    public UILabel labAttackTitle;
    public UILabel labAttackContent;
    public UILabel labRopeTitle;
    public UILabel labRopeContent;
    public UILabel labDropOutTitle;
    public UILabel labDropOutContent;
    public UILabel labMagicTitle;
    public UILabel labMagicContent;
    public UILabel labChangeHeroTitle;
    public UILabel labChangeHeroContent;
    public UILabel labContinueRopeTitle;
    public UILabel labContinueRopeContent;
    public UILabel labBtnContinue;
    #endregion


    #region 方法
    void Awake()
    {
        InitData();
    }

    /// <summary>
    /// Runs on every show, so the text, listener and animations are refreshed for whatever guide
    /// the manager set before opening the window.
    /// </summary>
    void OnEnable()
    {
        InitUI();
        AddListener();

        for(int i = 0; i < goNewbieGuidePanel.Length; i++)
        {
            // The current guide is cast to int and compared with each index; if no index matches,
            // every child panel ends up inactive.
            goNewbieGuidePanel[i].SetActive(i == (int)ISingleton<NewbieGuidePanelMgr>.Instance().eCurrNewbieGuide);
        }

        // Hidden first so that a guide without a finger animation never shows a click effect left
        // over from an earlier guide.
        psClick.gameObject.SetActive(false);
        PlayTween(ISingleton<NewbieGuidePanelMgr>.Instance().eCurrNewbieGuide);
    }

    void OnDisable()
    {
        // The listener is removed and the tweens are stopped here, so a hidden panel keeps no
        // running loop and no live button handler.
        RemoveListener();
        StopTween();
    }

    void InitData()
    {

    }

    /// <summary>
    /// Every label is refilled from LocalizationMgr on each enable, not only the current guide's
    /// labels, so a language change shows up the next time the panel opens.
    /// </summary>
    void InitUI()
    {
        labMoveAndJumpTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_MoveAndJumpTitle");
        labMoveAndJumpContent.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_MoveAndJumpContent");
        labTrapTitle.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_TrapTitle");
        labTrapContent.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_TrapContent");
        labAttackAndDestoryTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_AttackAndDestoryTitle");
        labAttackAndDestoryContent.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_AttackAndDestoryContent");
        labPushStoneTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_PushStoneTitle");
        labPushStoneContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_PushStoneContent");
        labCannonTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_CannonTitle");
        labCannonContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_CannonContent");
        labGearTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_GearTitle");
        labGearContent.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_GearContent");
        labAttackTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_AttackTitle");
        labAttackContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_AttackContent");
        labRopeTitle.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_RopeTitle");
        labRopeContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_RopeContent");
        labDropOutTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_DropOutTitle");
        labDropOutContent.text= ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_DropOutContent");
        labMagicTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_MagicTitle");
        labMagicContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_MagicContent");
        labChangeHeroTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_ChangeHeroTitle");
        labChangeHeroContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_ChangeHeroContent");
        labContinueRopeTitle.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_ContinueRopeTitle");
        labContinueRopeContent.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_ContinueRopeContent");
        labBtnContinue.text = ISingleton<LocalizationMgr>.Instance().GetString("NewBeeGuidePanel_labBtnContinue");
    }

    void AddListener()
    {
        if(_bInitListener) return;
        _bInitListener = true;

        // The third argument is passed to the helper together with the handler; what it does with
        // it is decided inside UtilityFunction.
        UtilityFunction.AddButtonClickListener(btnContinue, OnClickBtnContinue, "effect_click_btn");
    }

    void RemoveListener()
    {
        if(!_bInitListener) return;
        _bInitListener = false;

        UtilityFunction.RemoveButtonClickListener(btnContinue);
    }

    /// <summary>
    /// Order matters: the manager resets and closes the window first, then the game is unpaused,
    /// then the hero's attachment points are emptied, then the finger loop is killed.
    /// </summary>
    void OnClickBtnContinue(GameObject go)
    {
        ISingleton<NewbieGuidePanelMgr>.Instance().ResetNewbieGuide();
        // Unpausing here is what returns control to the player once the tutorial is dismissed.
        ISingleton<GameDataManager>.Instance().IsPauseGame = false;

        // FindChild returns null when the path is missing, so each of the six attachment points is
        // checked before its children are destroyed; a missing point is simply skipped.
        UnityEngine.Transform showEffectPointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/EffectPoint");
        if (showEffectPointG != null)
        {
            // Only the children under the point are destroyed; the point transform itself stays on
            // the hero.
            NGUITools.DestroyChildren(showEffectPointG);
        }

        UnityEngine.Transform showHeadPointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/Head");
        if (showHeadPointG != null)
        {
            NGUITools.DestroyChildren(showHeadPointG);
        }

        UnityEngine.Transform centerPointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/Center");
        if (centerPointG != null)
        {
            NGUITools.DestroyChildren(centerPointG);
        }

        UnityEngine.Transform positivePointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/Positive");
        if (positivePointG != null)
        {
            NGUITools.DestroyChildren(positivePointG);
        }

        UnityEngine.Transform oppositePointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/Opposite");
        if (oppositePointG != null)
        {
            NGUITools.DestroyChildren(oppositePointG);
        }

        UnityEngine.Transform noFilpPointG = ISingleton<GameDataManager>.Instance().Hero.Player.transform.FindChild("Point/NoFlip");
        if (noFilpPointG != null)
        {
            NGUITools.DestroyChildren(noFilpPointG);
        }

        // Kills every tween tagged with 1 without completing it, which stops the infinite finger
        // loop created in PlayTween.
        DG.Tweening.DOTween.Kill(1, false);
    }

    /// <summary>
    /// Picks the animation set for a guide: optional alpha fades, then the finger loop with psClick
    /// placed over that guide's finger. A type with no branch here gets no animation, and psClick
    /// stays hidden.
    /// </summary>
    void PlayTween(NewbieGuideType type)
    {

        if (type == NewbieGuideType.kMoveAndJump)
        {
            for (int i = 0; i < tweenMoveAndJumpList.Count; i++)
            {
                tweenMoveAndJumpList[i].ResetToBeginning();
                tweenMoveAndJumpList[i].PlayForward();
            }

            // The world position is copied first and the offset is then applied in local space, so
            // the offset is measured in psClick's parent's units rather than world units.
            psClick.transform.position = sprMoveAndJumpFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            // Tweens a float from 1 to 0 over 0.5 seconds and yoyos forever, so one 1→0→1 cycle
            // takes 1 second under the default ease.
            DG.Tweening.DOTween.To(value =>
            {
                // While the value is above 0.5 the sprite shows finger_1, and at or below 0.5 it
                // shows finger_2; at exactly 0.5 the sprite is finger_2 but the particle is not
                // restarted.
                sprMoveAndJumpFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                // Play is called on every update while the value is below 0.5, not once per cycle;
                // calls made while the system is already playing leave it running.
                if (value < 0.5f)
                {
                   psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kAttackAndDestroy)
        {
            psClick.transform.position = sprAttackAndDestroyFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprAttackAndDestroyFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kPushStone)
        {
            for (int i = 0; i < tweenPushStoneList.Count; i++)
            {
                tweenPushStoneList[i].ResetToBeginning();
                tweenPushStoneList[i].PlayForward();
            }

            psClick.transform.position = sprPushStoneFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprPushStoneFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);


        }
        else if (type == NewbieGuideType.kCannon)
        {
            // The cannon guide only fades; it has no finger sprite or click effect, so psClick
            // keeps the hidden state set in OnEnable.
            for (int i = 0; i < tweenCannonList.Count; i++)
            {
                tweenCannonList[i].ResetToBeginning();
                tweenCannonList[i].PlayForward();
            }
        }
        else if (type == NewbieGuideType.kGear)
        {
            psClick.transform.position = sprGearFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprGearFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kAttack)
        {
            psClick.transform.position = sprAttackFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprAttackFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kRope)
        {
            for (int i = 0; i < tweenRopeList.Count; i++)
            {
                tweenRopeList[i].ResetToBeginning();
                tweenRopeList[i].PlayForward();
            }

            psClick.transform.position = sprRopeFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprRopeFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kMagic)
        {
            psClick.transform.position = sprMagicFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprMagicFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kChangeHero)
        {
            psClick.transform.position = sprChangeHeroFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprChangeHeroFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);
        }
        else if (type == NewbieGuideType.kContinuousRope)
        {
            // The continuous-rope branch repeats the rope pattern with its own fade list and
            // finger sprite.
            for (int i = 0; i < tweenContinuousRopeList.Count; i++)
            {
                tweenContinuousRopeList[i].ResetToBeginning();
                tweenContinuousRopeList[i].PlayForward();
            }

            psClick.transform.position = sprContinuousRopeFinger.transform.position;
            psClick.transform.localPosition -= v3ClickEffectOffset;
            psClick.gameObject.SetActive(true);

            DG.Tweening.DOTween.To(value =>
            {
                sprContinuousRopeFinger.spriteName = (value > 0.5f) ? "newbieguide_finger_1" : "newbieguide_finger_2";
                if (value < 0.5f)
                {
                    psClick.Play();
                }

            }, 1f, 0.0f, 0.5f)
              .SetLoops(-1, DG.Tweening.LoopType.Yoyo)
              .SetUpdate(true)
              .SetTarget(1);

        }
    }

    /// <summary>
    /// DOKill stops any tween whose target is a finger transform. The finger loops are targeted at
    /// 1, not at a transform, so the final Kill(1, false) is what actually stops them.
    /// </summary>
    void StopTween()
    {
        sprMoveAndJumpFinger.transform.DOKill();
        sprAttackAndDestroyFinger.transform.DOKill();
        sprPushStoneFinger.transform.DOKill();
        sprGearFinger.transform.DOKill();
        sprAttackFinger.transform.DOKill();
        sprRopeFinger.transform.DOKill();
        sprMagicFinger.transform.DOKill();
        sprChangeHeroFinger.transform.DOKill();
        DG.Tweening.DOTween.Kill(1, false);

    }
    #endregion
}
