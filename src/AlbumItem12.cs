/*
 * Fills an album page whose children hold one sprite per entry. Child i shows entry i+1 of album
 * nIndex if that entry is unlocked and is hidden otherwise.
 */
using UnityEngine;

public class AlbumItem12 : MonoBehaviour 
{
    public void SetData(int nIndex,UIAtlas atlas)
    {
        
        for (int i = 0; i < transform.childCount; i++)
        {
            if(ISingleton<UserInfoMgr>.Instance().GetAlbumState(nIndex, i+1).bUnlock)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<UISprite>().atlas=atlas;
                // For example, album 2, child 0 uses sprite Album2_1.
                transform.GetChild(i).GetComponent<UISprite>().spriteName = "Album" + nIndex + "_" + (i + 1);

                Transform labNew = transform.GetChild(i).transform.FindChild("labNew");
                bool bRead = ISingleton<UserInfoMgr>.Instance().GetAlbumState(nIndex, i + 1).bRead;
                if(labNew!=null)
                {
                    labNew.gameObject.SetActive(!bRead);
                }
                // The entry is saved as read after labNew is decided, so the badge appears only on
                // the first view after unlocking.
                if(!bRead)
                {
                    ISingleton<UserInfoMgr>.Instance().SetAlbumState(nIndex, i + 1,true,true);
                }
               

            }
            else
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
           
        }
        gameObject.SetActive(true);
    }

}
