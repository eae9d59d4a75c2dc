/*
 * A key pickup that hides itself at start when its KeyID is already recorded. Otherwise, on hero
 * contact, it records the key through GameDataManager and hides itself.
 */
using UnityEngine; 

/// <summary>
/// 钥匙掉落物
/// </summary>
public class KeysObject : MonoBehaviour
{
    public int KeyID;
     
    // For initialisation
    void Start ()
	{ 
		if(ISingleton<UserInfoMgr>.Instance().GetKeyState(KeyID))
		{
			gameObject.SetActive(false); 
		}
	}
     
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Hero")
        {
            //获取钥匙
            ISingleton<GameDataManager>.Instance().SetKey(KeyID);
            gameObject.SetActive(false);
        }
    }

	void OnTriggerExit2D(Collider2D collider)
	{

	}

	void OnTriggerStay2D(Collider2D collider)
	{

	}
}
