/*
 * The hero classes, used as indexes of the chosen-hero array: 0 melee, 1 ranged, 2 magic. The
 * hero tables give them as numbers.
 */
public enum SelectHeroType
{
    kMelee = 0,
    kRemote = 1,
    kSpell = 2,
}
