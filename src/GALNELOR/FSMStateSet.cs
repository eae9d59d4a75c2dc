/*
 * The states an object can be pushed into. Idle is the first, so a new object is idle. AirIdle has
 * no state class of its own and runs as Idle.
 */
namespace GALNELOR
{
    public enum FSMStateSet
    {
        Idle,
        LongIdle,
        AirIdle,
        Move,
        Jump,
        Dash,
        Push,
        Flying,
        Born,
        Dead,
        Defence,
        Launching,
        AirLaunch,
        MoveLaunch,
        Continue,
        Mutex,
        Once,
        Provoke,
        Responsing,
    }
}
