/*
 * Context of the Move state: moving with a repeating sequence.
 */
using System;

namespace GALNELOR
{
    public struct FSMMoveContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string sequencerName;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
