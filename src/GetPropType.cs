/*
 * What the Get panel shows the player received: a prop (shield, magnet, revive, invincibility),
 * diamonds, power, a key, an album picture or a hero fragment.
 */
public enum GetPropType
{
    kCover = 0,
    kMagnet,
    kRevive,
    kInvincible,
    kDiamond,
    kPower,
    kKey,
    kAlbum,
    kFragment,
}
