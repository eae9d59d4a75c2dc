/*
 * Marks a MonoBehaviour that LevelManager hands to the spawn points, so it is told when the player
 * respawns.
 */
public interface IPlayerRespawnListener
{
}
