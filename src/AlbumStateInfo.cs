/*
 * The state of one album picture as UserInfoMgr.GetAlbumState returns it: found, and looked at
 * in the album since.
 */
public class AlbumStateInfo
{
    public bool bUnlock;
    public bool bRead;
}
