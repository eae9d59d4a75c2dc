/*
 * One stage of the bear boss's fight, set in the BearSkill inspector (the bear has one life per
 * stage): how many skill uses and for how long, how many dashes, for how long, in which direction
 * and how fast, how much the speed drops, how long it stays dizzy, and whether both limits must
 * be reached.
 */
[System.Serializable]
public class BearSkillCondition
{
    public bool both;
    public int skillCount;
    public float skillDuation;
    public int dashCount;
    public float dashDuation;
    public float dashDirection;
    public float dashFixedDirection;
    public float dashSpeed;
    public float reduceSpeed;
    public float vertigoTime;
}
