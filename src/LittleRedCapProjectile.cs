/*
 * A projectile that scales in, opens a short window in which it reports enemy hits, and shrinks
 * away when asked. Initialize parents it under the goods root and activates it, which fires
 * OnEnable and starts the TriggerTime countdown. Its scale runs 0 → 2 → 1, and only after that
 * does it switch on its collider. OnTriggerEnter2D broadcasts a kill for Enemy-tagged colliders
 * other than Owner while the window is open. OnGameObjectDisable broadcasts the destroy event,
 * then shrinks and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;
using DG.Tweening;
using GALNELOR;

public class LittleRedCapProjectile : MonoBehaviour {
	Collider2D _collider;
	public ParticleSystem cloudParticle;

	public GameObject Owner { get; private set; }
	public float TriggerTime = 1.0f;

	bool IsCanTrigger = true;

	void Awake() {
		_collider = GetComponent<Collider2D>();
		// The collider stays off until Initialize's scale tween finishes, so nothing is hit while
		// the projectile is still growing.
		_collider.enabled = false;
	}

	public void Initialize(GameObject owner) {
		Owner = owner;
		transform.parent = ISingleton<GameControl>.Instance().GoodsRoot;
		gameObject.SetActive(true);
		transform.localScale = Vector2.zero;
		// Two 0.5s tweens run back to back, 0 → 2 and then 2 → 1, so the collider turns on about
		// 1s after Initialize.
		transform.DOScale(new Vector2(2, 2), 0.5f).OnComplete(() => {
			transform.DOScale(new Vector3(1, 1), 0.5f).OnComplete(() => {
				_collider.enabled = true;
				if (cloudParticle != null) {
					// Calling Stop before Play restarts the cloud from its start even if a
					// previous use left it playing.
					cloudParticle.Stop();
					cloudParticle.Play();
				}
			});
		});
	}

	public void resetStartPosition(Vector3 position, Quaternion rotation) {
		transform.position = new Vector3(position.x, position.y, position.z);
		transform.rotation = rotation;
	}
	void OnEnable() //重用时重置碰撞时  
	{
		// The hit window reopens each time the object is activated, and CloseTrigger closes it
		// TriggerTime seconds later.
		IsCanTrigger = true;
		StartCoroutine(CloseTrigger());
	}

	void OnTriggerEnter2D(Collider2D collider) {
		if (collider.gameObject == Owner||!IsCanTrigger) {
			return;
		}
		if (collider.gameObject.CompareTag("Enemy") && collider.gameObject) {
			Messenger.Broadcast(SystemEventType.EN_KILL_ENEMY, ISingleton<GameObjectManager>.Instance().GetEnemyObject(collider.gameObject), ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScAttackHit);
		}
	}

	void OnTriggerStay2D(Collider2D collider) {
	}

	void OnTriggerExit2D(Collider2D collider) {
	}
	
	IEnumerator CloseTrigger() {
		yield return new WaitForSeconds(TriggerTime);
		// From here on, OnTriggerEnter2D returns early until the next OnEnable.
		IsCanTrigger = false;
	}

	public void OnGameObjectDisable() {
		// Cancels a pending CloseTrigger. The destroy broadcast below fires at once, before the
		// 0.4s shrink completes.
		StopAllCoroutines();
		transform.DOScale(new Vector2(0, 0), 0.4f).OnComplete(() => {
			gameObject.SetActive(false);
			if (cloudParticle != null) cloudParticle.Stop();
			// Leaves the scale at zero while the object is inactive.
			transform.localScale = Vector2.zero;
		});
		Messenger.Broadcast(SystemEventType.EN_ON_PROJECTILE_DESTROY , _collider);
	}
}
