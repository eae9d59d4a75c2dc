/*
 * Context of the Idle state, which reads nothing from it.
 */

namespace GALNELOR
{
    public struct FSMIdleContext : IFSMContext
    {
        public bool interrupt;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
