/*
 * A collectible album pickup placed in a level, keyed by AlbumID and Index. It hides itself at
 * start if that entry is already unlocked. When an object tagged Hero touches it, it records the
 * entry with GameDataManager, plays a pickup sound and runs a spin-and-rise tween before hiding.
 */
using UnityEngine;
using DG.Tweening;

public class AlbumObject : MonoBehaviour 
{
    public int AlbumID = 1;

    public int Index = 1;

	// Use this for initialization
	void Start () 
    {
        if(ISingleton<UserInfoMgr>.Instance().GetAlbumState(AlbumID, Index).bUnlock)
        {
            this.gameObject.SetActive(false);
        }
	}


    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Hero")
        {
            
            ISingleton<GameDataManager>.Instance().SetAlbum(AlbumID, Index);

            this.transform.position = new Vector3(transform.position.x, transform.position.y, -300f);
            GameObject goIcon = transform.Find("Pick").gameObject;
            GameObject parent = transform.gameObject;
            // Rises 300 units over 0.6 s. The follow-up tween to its current position only waits
            // 0.2 s, then hides the icon and the object.
            Tween move = transform.DOMove(transform.position + new Vector3(0f, 300f, 0f), 0.6f);
            move.OnComplete(()=>
            {
                Tween longTween = (transform.DOMove(transform.position, 0.2f));
                longTween.OnComplete(() =>
                {
                    goIcon.SetActive(false);
                    gameObject.SetActive(false);
                });
                // Spins once more after the rise, matching the spin started on contact.
                parent.transform.DORotate(new Vector3(parent.transform.eulerAngles.x, 360f, parent.transform.eulerAngles.z), 0.4f, RotateMode.FastBeyond360);
            });
            parent.transform.DORotate(new Vector3(parent.transform.eulerAngles.x, 360f, parent.transform.eulerAngles.z), 0.4f, RotateMode.FastBeyond360);
            goIcon.SetActive(true);
            ISingleton<SoundManager>.Instance().PlayAudio("effect_get_prop", false, true);
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        
    }
}
