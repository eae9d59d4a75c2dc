/*
 * Base component for UI windows that shows, hides and destroys its GameObject, optionally through
 * an open or close effect chosen by openWindowTweenType and closeWindowTweenType. ShowWindow and
 * DestroyWindow both route through PlayTween, which runs a DOTween effect on the panel or its
 * child named "Widget" and then calls a completion callback. Deactivation and destruction wait for
 * that callback. TweenStart and TweenEnd drive an NGUI TweenScale instead, and AnimationStart
 * plays the "UI_Open" clip, stepping it by real time when asked. Subclasses override the virtual
 * callback hooks to react when these finish.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class BaseWindow : MonoBehaviour
{
    public UIWindowID windowID_;
    public WindowTweenType openWindowTweenType;							//执行窗口动画的类型
    public WindowTweenType closeWindowTweenType;
    /// <summary>
    /// Hidden while TweenStart and TweenEnd scale the window; only the finish handler of the
    /// scale-in shows it again.
    /// </summary>
    public GameObject          BeiYing_;
    public Animation UIOpenAnimationObject;

    /// <summary>
    /// 设置当前UI的深度
    /// </summary>
    /// <param name="zLayer">Z layer.</param>
    public void SetZlayer(int zLayer)
    {
        // Replaces the whole local position, so any x or y offset is reset to 0 and only z carries
        // the layer.
        this.gameObject.transform.localPosition = new Vector3(0f, 0, zLayer);
    }
    /// <summary>
    /// 设置当前UI的深度
    /// </summary>
    /// <param name="dep">Depth.</param>
    public void SetDepth(int dep)
    {
        // Requires a UIPanel on the same GameObject; without one GetComponent returns null and
        // this line throws.
        this.gameObject.GetComponent<UIPanel>().depth = dep;
    }

    /// <summary>
    /// 显示或隐藏窗口
    /// </summary>
    /// <param name="bShow">If set to <c>true</c> show.</param>
    public void ShowWindow(bool bShow = true,bool bPlayTween =true)
    {
        if (bShow)
        {
            // Activated before the tween starts so the opening effect is visible from its first
            // frame.
            this.gameObject.SetActive(true);
          
            if (bPlayTween)
            {
                this.PlayTween(openWindowTweenType, null);
            }
            
        }
        else {
            
            if (bPlayTween)
            {
                // Deactivation waits for the close effect to finish; for kNone PlayTween calls the
                // callback at once, so the window hides immediately.
                this.PlayTween(closeWindowTweenType, ()=> {
                    this.gameObject.SetActive(false);
                });
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
       
    }
    /// <summary>
    /// 销毁当前窗口
    /// </summary>
	public void DestroyWindow(bool bPlayTween = true)
    {
        if (bPlayTween)
        {
            // Destruction is deferred to the close effect's completion so the window stays visible
            // while it animates out.
            this.PlayTween(closeWindowTweenType, () =>
            {
                Destroy(this.gameObject);
            });
        }
        else
        {
            Destroy(this.gameObject);
        }
       
    }

    #region 窗口动画
    public void TweenStart()
    {

        if (BeiYing_ != null)
        {
            BeiYing_.SetActive(false);
        }
      
        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        // Reuses an existing TweenScale or adds one, so repeated calls configure a single
        // component.
        if (tweenScale == null) tweenScale = this.gameObject.AddComponent<TweenScale>(); //把脚本名字  改成你需要执行窗口动画的名字TweenScale 
        tweenScale.from = new Vector3(0, 0, 0);
        tweenScale.to = new Vector3(1, 1, 1);
        tweenScale.duration = 0.3f;
        // Rewinds to from (zero scale) before enabling, so the tween replays from the start even
        // if it ran before.
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;
        // Set replaces any earlier onFinished handlers, so repeated opens do not stack callbacks.
        EventDelegate.Set(tweenScale.onFinished, OnTweenStartCallBack);

    }
    /// <summary>
    /// Runs when the scale-in finishes; an override that skips this base call leaves BeiYing_
    /// hidden.
    /// </summary>
    public virtual void OnTweenStartCallBack()
    {
        if (BeiYing_ != null)
        {
            BeiYing_.SetActive(true);
        }
    }
    public void TweenEnd()
    {
       
        if (BeiYing_ != null)
        {
            BeiYing_.SetActive(false);
        }
        TweenScale tweenScale = this.gameObject.GetComponent<TweenScale>();
        if (tweenScale == null) tweenScale = this.gameObject.AddComponent<TweenScale>(); //把脚本名字  改成你需要执行窗口动画的名字TweenScale 
        // Runs the opposite way to TweenStart, from full size down to zero over the same 0.3
        // seconds.
        tweenScale.from = new Vector3(1, 1, 1);
        tweenScale.to = new Vector3(0, 0, 0);
        tweenScale.duration = 0.3f;
        tweenScale.eventReceiver = gameObject;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        EventDelegate.Set(tweenScale.onFinished, OnTweenEndCallBack); 
    }
    /// <summary>
    /// Empty hook for subclasses, run when the scale-out tween finishes.
    /// </summary>
    public virtual void OnTweenEndCallBack()
    {
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="useTimeScale">Use time scale.</param>
    public void AnimationStart(bool useTimeScale)
    {
        if (UIOpenAnimationObject != null)
        {
            // Only the real-time branch of Play invokes OnAnimationStartCallBack; with
            // useTimeScale true the clip simply plays.
            StartCoroutine(Play(UIOpenAnimationObject, "UI_Open", useTimeScale, OnAnimationStartCallBack));
        }
    }
    /// <summary>
    /// With useTimeScale false, advances the clip by hand from Time.realtimeSinceStartup so it runs
    /// even while Time.timeScale is 0. The clip must exist on the Animation, since its state is
    /// read directly.
    /// </summary>
    IEnumerator Play(Animation animation, string clipName, bool useTimeScale,System.Action onComplete)
    {
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;
            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
         
            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Maps elapsed real seconds to the clip's 0 to 1 position; for a 0.5 s clip, 0.25
                // s elapsed gives normalizedTime 0.5, and Sample applies that pose at once.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();

                if (_progressTime >= _currState.length)
                {
                    // Non-looping clips end once elapsed time reaches their length; looping clips
                    // restart from 0 and never leave the loop, so onComplete is not reached for
                    // them.
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;


                    }
                    else
                    {
                        _progressTime = 0.0f;
                    }


                }

                // Each iteration measures the real time since the previous one, so uneven frames
                // still add up to the clip's length.
                yield return new WaitForEndOfFrame();
            }

            yield return null;
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            animation.Play(clipName);
        }
    }

    public virtual void OnAnimationStartCallBack()
    {
    }
    #endregion

    #region 窗口动画-tween动画
    /// <summary>
    /// Every branch ends by calling callback, including the fallbacks when the panel or "Widget"
    /// child is absent, so a caller that deactivates or destroys the window inside it always
    /// proceeds. All effects use SetUpdate(true), so they ignore Time.timeScale.
    /// </summary>
    private void PlayTween(WindowTweenType type, System.Action callback)
    {
        switch (type)
        {
            case WindowTweenType.kNone:
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
                break;
            case WindowTweenType.kFadeInAndMoveDown:
                {
                    UIPanel panel = this.gameObject.GetComponent<UIPanel>();
                    Transform m_tfWidget = transform.FindChild("Widget");
                    if (panel != null && m_tfWidget != null)
                    {
                        DOTween.To(x =>
                        {
                            panel.alpha = x;
                        }, 0, 1.0f, 0.3f).SetEase(Ease.Linear)
                            .SetUpdate(true)
                            .OnComplete(() =>
                            {
                                // The callback fires when the 0.3 s fade ends, before the 0.5 s
                                // slide has finished.
                                if (callback != null)
                                {
                                    callback();
                                }
                            });
                        // Completes any running tween on the Widget first, so its position is the
                        // settled one before the offset is applied.
                        m_tfWidget.DOKill(true);
                        Vector3 pos = m_tfWidget.localPosition;
                        // Raises the Widget by 100 and slides it back down over 0.5 s; a Widget at
                        // y 20 jumps to 120 and returns to 20.
                        m_tfWidget.localPosition = new Vector3(pos.x, pos.y + 100, pos.z);
                        Transform column = m_tfWidget;
                        Vector3 localPosition = m_tfWidget.localPosition;
                        column.DOLocalMoveY(localPosition.y - 100f, 0.5f, false).SetUpdate(true);

                    }
                    else
                    {


                        if (callback != null)
                        {
                            callback();
                        }
                    }

                }
                break;
            case WindowTweenType.kFadeOutAndMoveUp:
                {
                    UIPanel panel = this.gameObject.GetComponent<UIPanel>();
                    Transform m_tfWidget = transform.FindChild("Widget");
                    if (panel != null && m_tfWidget != null)
                    {
                        Vector3 origin = m_tfWidget.localPosition;
                        // Slides the Widget up by 100 and snaps it back to origin when done, so
                        // the next open starts from the same place.
                        m_tfWidget.DOLocalMoveY(origin.y + 100, 0.5f, false).SetUpdate(true)
                            .OnComplete(() => m_tfWidget.localPosition = origin);

                        DOTween.To(x =>
                        {
                            panel.alpha = x;
                        }, 1f, 0, 0.3f).SetEase(Ease.Linear)
                        .SetUpdate(true)
                        .OnComplete(() =>
                        {
                            // As with the fade-in, the callback runs at 0.3 s while the upward
                            // slide still has time left.
                            if (callback != null)
                            {
                                callback();
                            }
                        });

                    }
                    else
                    {


                        if (callback != null)
                        {
                            callback();
                        }
                    }

                }
                break;
            case WindowTweenType.kZoomIn:
                {
                    Transform m_tfWidget = transform.FindChild("Widget");
                    if (m_tfWidget != null)
                    {
                         // The current scale is the target: the Widget is set to zero and grows
                         // back to it with an OutBack overshoot.
                         var dt = m_tfWidget.localScale;
                        m_tfWidget.localScale = Vector3.zero;
                        //渐变到原始大小
                        m_tfWidget.DOScale(dt, 0.5f).SetEase(Ease.OutBack)
                      .SetUpdate(true)
                      .OnComplete(() =>
                      {
                          if (callback != null)
                          {
                              callback();
                          }
                      });

                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }

                }
                break;
            case WindowTweenType.kZoomOut:
                {
                    Transform m_tfWidget = transform.FindChild("Widget");
                    if (m_tfWidget != null)
                    {
                        Vector3 scale = m_tfWidget.localScale;
                        //缩小到0
                         m_tfWidget.DOScale(0, 0.5f).SetEase(Ease.InBack)
                      .SetUpdate(true)
                      .OnComplete(() =>
                      {
                          if (callback != null)
                          {
                              callback();
                          }
                          // Restores the pre-zoom scale after the callback, so a hidden window
                          // reopens at its normal size rather than at zero.
                          m_tfWidget.localScale = scale;
                      });
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }

                }
                break;

            default: {
                            if (callback != null)
                            {
                                callback();
                            }

                }
                break;
        }

    }
    #endregion

}
