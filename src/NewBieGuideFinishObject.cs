/*
 * Broadcasts the guide-animation-finished UI event when an object tagged Hero enters this trigger.
 */
using UnityEngine;

public class NewBieGuideFinishObject : MonoBehaviour {

	public NewBieGuideFinishObject()
	{
		
	}


    
	public void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Hero")
        {
            Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
        }
	}
}
