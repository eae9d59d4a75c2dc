/*
 * One state of an object's state machine. The machine calls Verify and then Enter and Process with
 * the new context, Process again whenever the same state is pushed, and End and Exit with the
 * context the state was running with when it is left. Start is the state's own first phase.
 */
namespace GALNELOR
{
    public interface IFSMState
    {
        bool Verify(IFSMContext context);
        void Enter(IFSMContext context);
        void Exit(IFSMContext context);
        bool Start(IFSMContext context);
        bool End(IFSMContext context);
        void Process(IFSMContext context);
    }
}
