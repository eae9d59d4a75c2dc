/*
 * Enemies take the end of an animation from AIBehaviour through AnimationOverCallBack. An enemy is
 * also created from a resource and receives triggers, so the interface carries both of those as well.
 */
public interface AnimationOverInterface : GameInterface, TriggerEnter2DInterface
{
    void AnimationOverCallBack(string type);
}
