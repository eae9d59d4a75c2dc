/*
 * Alternates a spray attack on Invoke timers: it starts after SprayStartDelay, stays on for
 * SprayDuration, then is off for SprayDelay before starting again. Disabling cancels the chain.
 * Starting plays the attack particles and, after 0.3 s, tweens the Attack box over one second to
 * height 400 and offset 250. Ending plays the idle particles and tweens the box back to height 1
 * and offset 0.
 */
using UnityEngine;
using DG.Tweening;

public class SprayObject : MonoBehaviour {
	public Animator SprayAnimator;
	public BoxCollider2D Attack;

	public ParticleSystem[] IdleParticleSystem;
	public ParticleSystem[] AttackParticleSystem;

	public float SprayStartDelay = 1;
	public float SprayDelay = 3;
	public float SprayDuration = 2;
	void OnEnable()
	{
		if(SprayAnimator)
			SprayAnimator.Play("Idle");
	
		Invoke("SprayStart",SprayStartDelay);
	}

	void OnDisable()
	{
		CancelInvoke("SprayStart");
		CancelInvoke("SprayEnd");
	}
	void SprayStart()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -400);

		if(SprayAnimator)
		{
			UtilityFunction.UpdateAnimatorBool(SprayAnimator,"AttackStart",true);
			UtilityFunction.UpdateAnimatorBool(SprayAnimator,"AttackEnd",false);
		}

		Invoke("SprayEnd",SprayDuration);

		for(int i = 0 ; i < AttackParticleSystem.Length; i++)
		{
			AttackParticleSystem[i].Play();
		}

		Vector2 v2Size = new Vector2(100,1);
		Vector2 v2OffSet = new Vector2(0,0);
		// At full size the box is centred at local y 250 with height 400, so it spans y 50 to 450.
		DOTween.To((y)=>{
			v2Size.y = y;
			Attack.size = v2Size;
			
		},1f,100 * 4,1f).SetDelay(0.3f);
		
		DOTween.To((y)=>{
			v2OffSet.y = y;
			Attack.offset = v2OffSet;
		},0,250,1f).SetDelay(0.3f);
	}
	void SprayEnd()
	{
		if(SprayAnimator)
		{
			UtilityFunction.UpdateAnimatorBool(SprayAnimator,"AttackStart",false);
			UtilityFunction.UpdateAnimatorBool(SprayAnimator,"AttackEnd",true);
		}

		Invoke("SprayStart",SprayDelay);

		for(int i = 0 ; i < IdleParticleSystem.Length; i++)
		{
			IdleParticleSystem[i].Play();
		}
		
		Vector2 v2Size = new Vector2(100,100 * 4);
		Vector2 v2OffSet = new Vector2(0,250);
		
		DOTween.To((y)=>{
			v2Size.y = y;
			Attack.size = v2Size;
		},100 * 4,1f,1f);
		
		DOTween.To((y)=>{
			v2OffSet.y = y;
			Attack.offset = v2OffSet;
		},250,0,1f);
	}
}
