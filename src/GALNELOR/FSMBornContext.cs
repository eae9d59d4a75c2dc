/*
 * Context of the Born state: birth: a start action or sequence, then the born action or sequence, then
 * Idle; OnProcessDone when the born part is done.
 */

namespace GALNELOR
{
    public struct FSMBornContext : IFSMContext
    {
        public bool interrupt;
        public string actionName;
        public string startActionName;
        public string endActionName;
        public string sequencerName;
        public string startSequencerName;
        public Action OnEnterDone;
        public Action OnExitDone;
        public Action OnProcessDone;

        bool IFSMContext.Interrupt
        {
            get { return interrupt; }
        }
    }
}
