/*
 * Switches the witch scene's props on each stage-change event. Stage 0 shows the spring and the
 * first crystal, stage 1 the two launchers and the first crystal, and stage 2 the tunnel and all
 * three crystals. Any other value hides them all. Each crystal with a WitchCrystalObject then has
 * its collider re-enabled.
 */
using UnityEngine;

//巫婆场景的机关
public class WitchProp : MonoBehaviour {

	public GameObject springObject;
	public GameObject launcherLeft;
	public GameObject launcherRight;
	public GameObject tunnelObject;
	public GameObject witchCrystalObject_1;
	public GameObject witchCrystalObject_2;
	public GameObject witchCryStalObject_3;

	bool _bInitListener;

	void OnEnable()
	{
		AddListener();
	}

	void OnDisable()
	{
		RemoveListener();
	}
	
	void AddListener()
	{
		// The flag keeps the listener from being added twice, or removed when it was never added.
		if(_bInitListener)
			return;
		
		_bInitListener = true;
		
		Messenger.AddListener<int>(OnWitchStageChange, SystemEventType.EN_WITCH_STAGE_CHANGE);
	}
	
	void RemoveListener()
	{
		if(!_bInitListener)
			return;
		
		_bInitListener = false;

		Messenger.RemoveListener<int>(OnWitchStageChange, SystemEventType.EN_WITCH_STAGE_CHANGE);
	}

	void OnWitchStageChange(int nStage)
	{
		//弹簧隐藏
		springObject.SetActive(nStage == 0);

		//弓箭发射器
		launcherLeft.SetActive(nStage == 1);
		launcherRight.SetActive(nStage == 1);

		//隧道
		tunnelObject.SetActive(nStage == 2);

		//水晶
		witchCrystalObject_1.SetActive(nStage == 0 || nStage == 1 || nStage == 2);
		witchCrystalObject_2.SetActive(nStage == 2);
		witchCryStalObject_3.SetActive(nStage == 2);

		WitchCrystalObject controller_1 = witchCrystalObject_1.GetComponent<WitchCrystalObject>();
		if(controller_1 != null)
		{
			controller_1.Reset();
		}

		WitchCrystalObject controller_2 = witchCrystalObject_2.GetComponent<WitchCrystalObject>();
		if(controller_2 != null)
		{
			controller_2.Reset();
		}

		WitchCrystalObject controller_3 = witchCryStalObject_3.GetComponent<WitchCrystalObject>();
		if(controller_3 != null)
		{
			controller_3.Reset();
		}
	}
}
