/*
 * Drops a chest from 300 units above its placed position when the EN_END_POINT event fires, then
 * plays its opening animation. After a delay it reports the opening by broadcasting
 * EN_UI_OPENCHEST_FINISH with the chest type. The listener is registered on enable and removed on
 * disable. _bInitListener stops the same handler from being added or removed twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ChestsObject : MonoBehaviour
{
    public ChestType type = ChestType.kNormal;
    public GameObject goParticleOpen1;
    public GameObject goParticleOpen2;
    
    private Animator _animator;
    private Vector3 _v3StartPos = Vector3.zero;
    private Vector3 _v3EndPos = Vector3.zero;
    private bool _bOpenChest = false;
    private bool _bInitListener = false;

    void OnEnable()
    {
        InitData();
        AddListener();
    }

	void OnDisable()
	{
		RemoveListener();
	}

    /// <summary>
    /// Runs on every enable: the current local position becomes the landing point, and the child
    /// named Chest1 must exist and carry an Animator.
    /// </summary>
    void InitData()
    {
        _animator = transform.FindChild("Chest1").GetComponent<Animator>();
        _v3EndPos = transform.localPosition;
        _v3StartPos = new Vector3(_v3EndPos.x, _v3EndPos.y+300, _v3EndPos.z);
        _animator.gameObject.SetActive(false);
    }

    void AddListener()
    {
        if (_bInitListener)
        {
            return;
        }
        _bInitListener = true;
        Messenger.AddListener(OnOpenChest, SystemEventType.EN_END_POINT);
    }

    void RemoveListener()
    {
        if (!_bInitListener)
        {
            return;
        }
        _bInitListener = false;
        Messenger.RemoveListener(OnOpenChest, SystemEventType.EN_END_POINT);
    }

    void OnOpenChest()
    {
        // Jumps to the start height, then tweens down for 1s with a cubic ease-in; the chest model
        // is shown at once, before the fall ends.
        transform.localPosition = _v3StartPos;
        transform.DOLocalMove(_v3EndPos, 1.0f).SetEase(Ease.InCubic).OnComplete(() => {
            _animator.enabled = true;
            _animator.Play("Open2");
            if (goParticleOpen1 != null && goParticleOpen2 != null)
            {
                // Particles need both objects assigned; they are shown 0.5s after landing, and the
                // result event follows 1s after landing.
                StartCoroutine("OpenChestParticle");
            }
            StartCoroutine("ShowResultPanel");
        });
        _animator.gameObject.SetActive(true);
    }

    IEnumerator OpenChestParticle()
    {
        yield return new WaitForSeconds(0.5f);
        goParticleOpen1.SetActive(true);
        goParticleOpen2.SetActive(true);
    }

    IEnumerator ShowResultPanel()
    {
        yield return new WaitForSeconds(1.0f);

        Messenger.Broadcast<ChestType>(UIEventType.EN_UI_OPENCHEST_FINISH, type);
    }
}
