/*
 * Fades a book model in and out and drives its Animator states. It steps the "_Color" alpha on
 * each renderer's own material every 0.02 seconds. BookCloseAnimStart snaps alpha to 0, plays
 * CloseState and fades in, switching to the Close state halfway through. BookAnimEnd fades out,
 * then broadcasts EN_UI_BOOK_ANIM_END, which MainMenuPanel uses to fade its own widget in.
 */
using UnityEngine;

public class BookController : MonoBehaviour {

    public SkinnedMeshRenderer[] skinnedMeshRendererArray;
    public MeshRenderer[] meshRenderer;
    public Animator bookAnimator;
    /// <summary>
    /// Fade-in progress that AlphaToOneTween raises from 0 by 0.02 per tick.
    /// </summary>
    private float _fAlphaToOneValue = 0;
    private float _fAlphaToZeroValue = 1f;
    private bool _bBookCloseAnim = false;

    public void BookAnimEnd()
    {
        InvokeRepeating("AlphaToZeroTween", 0, 0.02f);
    }

    void AlphaToZeroTween()
    {
        // Each tick removes 0.02, so a fade from 1 takes about 50 ticks, roughly one second,
        // before the check below stops it.
        _fAlphaToZeroValue -= 0.02f;
        for(int i=0;i<skinnedMeshRendererArray.Length;i++)
        {
             skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1f, 1f, 1f, _fAlphaToZeroValue));
        }
        for(int i=0;i<meshRenderer.Length;i++)
        {
             meshRenderer[i].material.SetColor("_Color", new Color(1f, 1f, 1f, _fAlphaToZeroValue));
        }
        if (_fAlphaToZeroValue <= 0f)
        {
            CancelInvoke("AlphaToZeroTween");
            Messenger.Broadcast(UIEventType.EN_UI_BOOK_ANIM_END);
        }
    }

    public void BookOpenAnimStart()
    {
        bookAnimator.Play("OpenState");
    }

    public void BookCloseAnimStart()
    {
        for (int i = 0; i < skinnedMeshRendererArray.Length; i++)
        {
            skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        }
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].material.SetColor("_Color", new Color(1f, 1f, 1f, 0f));
        }
        bookAnimator.Play("CloseState");
        InvokeRepeating("AlphaToOneTween", 0, 0.02f);
    }

    public void BookCloseAnimEnd()
    {
        Messenger.Broadcast(UIEventType.EN_UI_BOOK_CLOSE_ANIM_END);
    }

    void AlphaToOneTween()
    {
        _fAlphaToOneValue += 0.02f;
        for (int i = 0; i < skinnedMeshRendererArray.Length; i++)
        {
            skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1f, 1f, 1f, _fAlphaToOneValue));
        }
        for (int i = 0; i < meshRenderer.Length; i++)
        {
            meshRenderer[i].material.SetColor("_Color", new Color(1f, 1f, 1f, _fAlphaToOneValue));
        }
        if (_fAlphaToOneValue >= 1f)
        {
            CancelInvoke("AlphaToOneTween");
        }
        // Fires once: at 0.5 alpha, about 25 ticks in, the Close state starts, and the flag blocks
        // repeats on later ticks.
        if (_fAlphaToOneValue >= 0.5f && !_bBookCloseAnim)
        {
            bookAnimator.Play("Close");
            _bBookCloseAnim = true;
        }
    }
}
