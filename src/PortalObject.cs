/*
 * Sends the hero into a bonus instance whose ID is the configured base plus the user's level
 * offset, then hides the portal.
 */
using UnityEngine;

public class PortalObject : MonoBehaviour
{
    public int InstanceID = 101;
    
	// Use this for initialization
	public void Start ()
    {
		// Start runs once per object, so the offset is added a single time. Example: 101 with an
		// offset of 3 becomes 104.
		InstanceID = InstanceID + ISingleton<UserInfoMgr>.Instance().nInstanceLevelOffset;	
	}

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Hero")
        {
            ISingleton<GameControl>.Instance().LoadInstance(InstanceID);
            // Deactivating the portal stops it from loading the instance again.
            this.gameObject.SetActive(false);

            ISingleton<UserInfoMgr>.Instance().SetAchievementState(29, AchievementGetType.kCanGet);

        }
    }
    void OnTriggerStay2D(Collider2D collider)
    {
    }

    void OnTriggerExit2D(Collider2D collider)
    {
    }
}
