/*
 * The state machine as its states see it: the object it belongs to.
 */
namespace GALNELOR
{
    public interface IFSM
    {
        BaseObject Owner { get; }
    }
}
