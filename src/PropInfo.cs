/*
 * One kind of prop the player holds: the prop id (1 shield, 2 magnet, 3 revive, 4 invincible, as
 * PropType numbers them) and how many. UserInfoMgr.GetPropInfo hands out the stored object, so a
 * change to nNum is a change to the player's data.
 */
public class PropInfo
{
    public int nPropID;
    public int nNum;
}
