/*
 * Context of the LongIdle state: the long idle action or sequence, then Idle.
 */

namespace GALNELOR
{
    public struct FSMLongIdleContext : IFSMContext
    {
        public bool interrupt;
        public string actionName;
        public string sequencerName;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
