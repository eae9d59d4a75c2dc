/*
 * A hero's attack mode, read as a number from the hero table. No mode is named by the code yet.
 */
public enum HeroAttackMode
{
}
