/*
 * How an enemy was hit. The hero and enemy tables key their effect lists by these numbers.
 */
namespace GALNELOR
{
    public enum OperationStateCode
    {
        ScNormalAttackHit = 1,
        ScAttackHit = 2,
        ScJumpAttack = 3,
        ScJumpEnemy = 4,
        ScFlyAir = 5,
    }
}
