/*
 * Whether the player owns a hero; UserInfoMgr.GetHeroOwnInfo fills nHeroID even for a hero not
 * owned.
 */
public class HeroOwnInfo
{
    public bool bGet;
    public int nHeroID;
}
