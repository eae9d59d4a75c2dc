/*
 * Who set off a bomb. A hero's attack only breaks nature objects that can be destroyed or pushed;
 * any other bomb (None, the default for bombs placed in a level) breaks every one it reaches.
 */
public enum BombType
{
    None = 0,
    HeroAttack,
}
