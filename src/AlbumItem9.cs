/*
 * Fills one half of a two-page album spread. Each child is an entry slot, shown with its sprite
 * and a localized label when unlocked and hidden otherwise. An entry viewed for the first time
 * shows labNew and is then saved as read.
 */
using UnityEngine;

public class AlbumItem9 : MonoBehaviour 
{
    /// <summary>
    /// Set through SetRightAlbum before SetData is called. It decides which entry IDs the children
    /// map to.
    /// </summary>
    private bool _bRightAlbum = false;
    public void SetRightAlbum(bool bRight)
    {
        _bRightAlbum = bRight;
    }

    public void SetData(int nIndex,UIAtlas atlas)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // On the left half, child 0 is entry 1. On the right half, child 0 is entry 10, so
            // nine children cover entries 1–9 and 10–18.
            int nId = (_bRightAlbum) ? (i + 10) : (i + 1);
            if(ISingleton<UserInfoMgr>.Instance().GetAlbumState(nIndex, nId).bUnlock)
            {
                transform.GetChild(i).gameObject.SetActive(true);
                transform.GetChild(i).GetComponent<UISprite>().atlas = atlas;
                transform.GetChild(i).GetComponent<UISprite>().spriteName = (_bRightAlbum) ? "Album" + nIndex + "_" + nId : "Album" + nIndex + "_" + nId;
                transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = ISingleton<LocalizationMgr>.Instance().GetString("AlbumPanel_text1");

                Transform labNew = transform.GetChild(i).transform.FindChild("labNew");
                bool bRead = ISingleton<UserInfoMgr>.Instance().GetAlbumState(nIndex, nId).bRead;
                if (labNew != null)
                {
                    labNew.gameObject.SetActive(!bRead);
                }
                if (!bRead)
                {
                    ISingleton<UserInfoMgr>.Instance().SetAlbumState(nIndex, nId, true, true);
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
