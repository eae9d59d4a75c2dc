/*
 * Hides a crystal after a hit. A hero touching it, or another sender, broadcasts the crystal-hit
 * event with index 1 and this object. The crystal then disables its box collider, and one second
 * later it deactivates and broadcasts index 2. Reset re-enables the collider.
 */
using UnityEngine;
using System.Collections;

//切换水晶
public class WitchCrystalObject : MonoBehaviour {
	
	BoxCollider2D _bc2D;

	void OnEnable()
	{
		_bc2D = GetComponent<BoxCollider2D>();
		_bc2D.enabled = true;

		Messenger.AddListener<int , GameObject>(OnWitchCrystalHit, SystemEventType.EN_WITCH_CRYSTAL_HIT);
	}

	void OnDisable()
	{
		Messenger.RemoveListener<int , GameObject>(OnWitchCrystalHit, SystemEventType.EN_WITCH_CRYSTAL_HIT);
	}

	void OnTriggerEnter2D(Collider2D collision)
	{
		//碰到水晶隐藏
		if(collision.tag == "Hero")
		{
			Messenger.Broadcast<int , GameObject >(SystemEventType.EN_WITCH_CRYSTAL_HIT , 1 , gameObject);
		}
	}

	void OnWitchCrystalHit(int nIndex , GameObject go)
	{
		// Every crystal hears every broadcast, so the object check limits the reaction to the
		// crystal named. Index 2 broadcasts are ignored here.
		if(nIndex == 1 && go == gameObject)
		{
			//物理组件失效
			_bc2D.enabled = false;

			//计时回调
			StartCoroutine("Delay");
		}
	}
	
	//计时回调
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(1.0f);

		//隐藏对象
		gameObject.SetActive(false);
		Messenger.Broadcast<int , GameObject >(SystemEventType.EN_WITCH_CRYSTAL_HIT , 2 , gameObject);
	}

	public void Reset()
	{
		//获得BoxCollider2D
		if(_bc2D == null)
		{
			_bc2D = GetComponent<BoxCollider2D>();
		}

		//物理组件有效
		_bc2D.enabled = true;
	}
}
