/*
 * Plays the actions (animator states) of a game object for its BaseObject's states, on the
 * Animator of the object or of a child. Play keeps a looping action going; CrossFade starts the
 * named action (fading the animator over) and afterwards answers true once, on the first call after
 * the action has played to its end (the animator's state time reaching its length; an actor
 * without an animator gives each action one second). StopAction forgets the current action, so
 * the next request starts it again. The actor only moves itself with tweens, which StopTweens kills.
 */
using UnityEngine;
using DG.Tweening;

namespace GALNELOR
{
    public class Actor : MonoBehaviour
    {
        public BaseObject Owner { get; set; }

        private string action_;
        private float elapsed_;
        private int startFrame_;
        private bool reported_;

        public void Play(string actionName)
        {
            if (action_ == actionName)
                return;
            Begin(actionName);
            Animator animator = GetComponentInChildren<Animator>(true);
            if (animator != null)
            {
                animator.Play(actionName);
            }
        }

        public bool CrossFade(string actionName, float fade = 0.1f)
        {
            if (action_ != actionName)
            {
                Begin(actionName);
                Animator animator = GetComponentInChildren<Animator>(true);
                if (animator != null)
                {
                    animator.CrossFade(actionName, fade);
                }
                return false;
            }
            if (!reported_ && Played(actionName))
            {
                reported_ = true;
                return true;
            }
            return false;
        }

        public void StopAction()
        {
            action_ = null;
            reported_ = false;
        }

        public void StopTweens()
        {
            transform.DOKill();
        }

        private void Begin(string actionName)
        {
            action_ = actionName;
            elapsed_ = 0f;
            reported_ = false;
            startFrame_ = Time.frameCount;
        }

        private bool Played(string actionName)
        {
            Animator animator = GetComponentInChildren<Animator>(true);
            if (animator != null)
            {
                AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
                return info.IsName(actionName) && info.normalizedTime >= 1f;
            }
            return elapsed_ >= 1f - 0.0001f;
        }

        void Update()
        {
            // Counted from the frame after the action started.
            if (action_ != null && startFrame_ != Time.frameCount)
            {
                elapsed_ += Time.deltaTime;
            }
        }
    }
}
