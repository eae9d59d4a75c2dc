/*
 * Moves anything that enters its trigger or collides with it to EndPoint. For Hero-tagged triggers
 * it moves GameDataManager's hero object.
 */
using UnityEngine;

public class TransmitObject : MonoBehaviour {
	public GameObject EndPoint;

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Hero")
		{
			ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position = EndPoint.transform.position;
		}else
		{
			collider.transform.position = EndPoint.transform.position;
		}
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		collision.transform.position = EndPoint.transform.position;
	}
}
