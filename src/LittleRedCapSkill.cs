/*
 * Turns each hero attack event into a LittleRedCapProjectile, but only while the skill component
 * is enabled. Attack stops horizontal movement and starts AttackEnd. After 0.1s, AttackEnd spawns
 * or reuses the single projectile in front of the hero. It then clears the attack state and
 * re-enables attacking SkillDuration seconds later. When nLiveTime is positive, a LiveFinished
 * timer asks the projectile to shrink away. Disabling the skill unsubscribes and destroys any
 * projectile.
 */
using UnityEngine;
using System.Collections;
using MovementEffects;
using System.Collections.Generic;
using GALNELOR;

public class LittleRedCapSkill : MonoBehaviour {
	
	
	public float AttackAnimatorDuration = 0.1f;
	public float SkillDuration = 2.0f;
	
	public LittleRedCapProjectile ProjectileObj;
	public Transform ProjectileLocation;
	public ParticleSystem particle;
	public float nLiveTime = 5.0f;
	
	/// <summary>
	/// The one projectile instance, reused across attacks. It is null before the first attack and
	/// after OnDisable.
	/// </summary>
	protected LittleRedCapProjectile Projectile;
	
	/// <summary>
	/// Stopped before each new projectile so that an older timer cannot shrink the fresh one early.
	/// </summary>
	Coroutine _CorLiveFinished;
	
	void OnEnable() {
		Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
	}
	void OnDisable() {
		Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);

		if (null != Projectile)
		{
			// Runs the projectile's destroy broadcast before its object is destroyed.
			Projectile.OnGameObjectDisable();
			Destroy(Projectile.gameObject);
		}
		Projectile = null;
	}
	void Attack(){
		StartCoroutine(AttackEnd());
		ISingleton<GameDataManager>.Instance().Hero.Player.SetHorizontalMove(0);
	}

	IEnumerator AttackEnd(){
		// With the defaults (0.1 and 2.0), the projectile appears at 0.1s, the attack flags change
		// at 0.1s because the second wait is 0.0, and attacking is re-enabled at 2.1s.
		yield return new WaitForSeconds(0.1f);
		StartAttackAnim();
		yield return new WaitForSeconds(AttackAnimatorDuration - 0.1f);
		ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
		ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
		yield return new WaitForSeconds(SkillDuration);
		ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
	}
	
	private void StartAttackAnim()
	{
		if (Projectile != null)
		{
			// Deactivating before Initialize reactivates it makes the projectile's OnEnable run
			// again, which reopens its hit window.
			Projectile.gameObject.SetActive(false);
			CreateProjectile();
		}
		else
		{
			CreateProjectile();
		}
	}
	
	private void CreateProjectile()
	{
		if (ProjectileLocation == null)
		{
			return ;
		}
		
		if(_CorLiveFinished != null){
			StopCoroutine(_CorLiveFinished);
		}
		
		if (null == Projectile)
		{
			Projectile = Instantiate(ProjectileObj, ProjectileLocation.position, ProjectileLocation.rotation) as LittleRedCapProjectile;
			Projectile.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
		}
		else
		{
			Projectile.Initialize(ISingleton<GameDataManager>.Instance().Hero.Obj);
			Projectile.transform.position = ProjectileLocation.position;
			Projectile.transform.rotation = ProjectileLocation.rotation;
		}
		
		if(particle != null) particle.Stop();

		var Nowdir = ISingleton<GameDataManager>.Instance().Hero.Player.transform.localScale.x;
		// Keeps the prefab's x and z angles and sets y to 180 when the hero's x scale is not
		// positive. For example, localScale.x = -1 gives y = 180, which mirrors the projectile.
		Vector3 nowanglew = ProjectileObj.transform.localEulerAngles;
		Projectile.transform.localEulerAngles = new Vector3(nowanglew.x, Nowdir > 0 ? nowanglew.y : 180f, nowanglew.z);

		// When nLiveTime is zero or below, no timer is started and the projectile stays until the
		// next attack or until the skill is disabled.
		if(nLiveTime > 0)
		_CorLiveFinished = StartCoroutine(LiveFinished());
	}
	
	IEnumerator LiveFinished()
	{
		yield return new WaitForSeconds(nLiveTime);
		// Projectile is not cleared here, so the next attack reuses the shrunk instance through
		// Initialize.
		if (null != Projectile)
		{
			if(particle != null){
				particle.Stop();
				particle.Play();
			}
			Projectile.OnGameObjectDisable();
		}
	}
}
