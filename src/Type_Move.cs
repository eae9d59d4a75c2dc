/*
 * How an enemy moves: steered by its AI, by jumps, or up and down.
 */
public enum Type_Move
{
    ARTIFICIAL_INTELLIGENCE = 0,
    JUMPMOVEMENT,
    VERTICALMOVEMENT,
}
