/*
 * Context of the Responsing state: a response to a hit: the hit action, then Idle.
 */

namespace GALNELOR
{
    public struct FSMResponsingContext : IFSMContext
    {
        public bool interrupt;
        public string actionName;
        public Action OnEnterDone;
        public Action OnExitDone;
        public Action OnProcess;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
