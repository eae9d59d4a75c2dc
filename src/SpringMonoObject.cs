/*
 * Launches the hero from a spring. A Hero-tagged collider entering at or above the spring sets the
 * animator Trigger flag and starts a timer. While the timer runs, the hero is marked as standing
 * on the spring with SpringForce set to Force. Once it runs out, the hero gets a vertical force of
 * twice Force, the state is cleared and a sound plays. If the hero's standing flag is cleared
 * elsewhere first, the state resets with the sound but no launch.
 */
using UnityEngine;

public class SpringMonoObject : MonoBehaviour {
	private bool _IsColliderHero;
	private float _CurTime;
	public int Force = 700;
	public float Delay = 0.2f;
	
	private bool _CurTimesConditiontriggering;
	private Animator _Animator;
	// Use this for initialization
	void Awake () {
		_Animator = transform.FindChild("P_204").GetComponent<Animator>();
	}
	void OnTriggerEnter2D(Collider2D collider){
		//监测鸟的碰撞
			if(collider.transform.tag == "Hero"){
				//鸟比弹簧低就返回
				if(collider.transform.position.y < transform.position.y){
					return;
				}
				_IsColliderHero = true;
				UtilityFunction.UpdateAnimatorBool(_Animator,"Trigger",_IsColliderHero);
			}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(!gameObject.activeInHierarchy){
			return;
		}
		if(!_IsColliderHero){
			return;
		}
		_CurTime += Time.deltaTime;
		// The elapsed time is scaled by 10, so with Delay 0.2 the launch comes after 0.02 s,
		// usually within a frame or two.
		if(_CurTime * 10 > Delay){
			_IsColliderHero = false;
			_CurTimesConditiontriggering = false;
			_CurTime = 0;
			ISingleton<GameDataManager>.Instance().Hero.Controller.SetVerticalForce(Force * 2);
			UtilityFunction.UpdateAnimatorBool(_Animator,"Trigger",_IsColliderHero);
			ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsStandingOnSpring = false;
			ISingleton<GameDataManager>.Instance().Hero.Player.SpringForce = 0;			
			ISingleton<SoundManager>.Instance().PlayAudio("effect_spring");
		}
		else{
			if(!_CurTimesConditiontriggering){
				ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsStandingOnSpring = true;
				ISingleton<GameDataManager>.Instance().Hero.Player.SpringForce = Force;
				_CurTimesConditiontriggering = true;
			}
		}
		if(_CurTimesConditiontriggering){
			if(ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsStandingOnSpring == false){
				
				_IsColliderHero = false;
				_CurTime = 0;
				_CurTimesConditiontriggering = false;
				UtilityFunction.UpdateAnimatorBool(_Animator,"Trigger",_IsColliderHero);
				ISingleton<GameDataManager>.Instance().Hero.Player.SpringForce = 0;		
				ISingleton<SoundManager>.Instance().PlayAudio("effect_spring");
			}
		}
	}
}
