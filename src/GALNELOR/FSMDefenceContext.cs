/*
 * Context of the Defence state: defence: a start action or sequence, then the defence action, then
 * OnExitDone.
 */
using System;

namespace GALNELOR
{
    public struct FSMDefenceContext : IFSMContext
    {
        public bool interrupt;
        public Func<bool> predicate;
        public string actionName;
        public string startActionName;
        public string startSequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
