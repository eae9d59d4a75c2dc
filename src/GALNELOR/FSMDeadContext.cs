/*
 * Context of the Dead state: death: the die action or sequence, then OnExitDone.
 */

namespace GALNELOR
{
    public struct FSMDeadContext : IFSMContext
    {
        public bool interrupt;
        public string actionName;
        public string sequencerName;
        public Action OnExitDone;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
