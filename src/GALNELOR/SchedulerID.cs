/*
 * Handle of a scheduled callback, given back by the schedulers' Start and taken by Stop.
 * InvalidID (like null) stands for no callback.
 */
namespace GALNELOR
{
    public class SchedulerID
    {
        public static readonly SchedulerID InvalidID = new SchedulerID(0);

        private static int next_ = 0;

        public readonly int id;

        private SchedulerID(int id)
        {
            this.id = id;
        }

        public static SchedulerID Create()
        {
            return new SchedulerID(++next_);
        }
    }
}
