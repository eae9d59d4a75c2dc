/*
 * Whether the player owns a hero and how many of its fragments are kept; UserInfoMgr.GetHeroOwnInfo
 * fills nHeroID even for a hero not owned.
 */
public class HeroOwnInfo
{
    public bool bGet;
    public int nHeroID;
    public int nFragmentNum;
}
