/*
 * The props, valued by their prop ids (the keys of UserInfoMgr.GetPropInfo, the numbers of the
 * "prop_<id>" icons and the order of the ShopPanel_Prop names): 1 shield, 2 magnet, 3 revive,
 * 4 invincibility. ReturnLifes, the shield that is used up when an enemy hits the hero, is the
 * same prop as kCover.
 */
public enum PropType
{
    kCover = 1,
    kMagnet = 2,
    kRevive = 3,
    kInvincible = 4,
    ReturnLifes = kCover,
}
