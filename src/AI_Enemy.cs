/*
 * The enemy kinds of the enemy table (the type column), in the order GameControl creates them:
 * the bear boss, the plain enemies (mushroom, jumper, spike, parry, ranged) and the susliks and
 * witch bosses. EnemyObject treats 3 (spike) as an enemy that cannot be stepped on and 4 (parry)
 * as one that can be stepped on only from the front.
 */
public enum AI_Enemy
{
    ENEMY_BEAR_BOSS = 0,
    ENEMY_MUSHROOM = 1,
    ENEMY_JUMP = 2,
    ENEMY_SPIKE = 3,
    ENEMY_PARRY = 4,
    ENEMY_REMOTELY = 5,
    ENEMY_SUSLIKS_BOSS = 6,
    ENEMY_WITCH_BOSS = 7,
}
