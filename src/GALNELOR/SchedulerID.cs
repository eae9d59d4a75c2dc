/*
 * Handle of a scheduled callback, given back by the schedulers' Start and taken by Stop.
 * InvalidID (like null) stands for no callback.
 */
namespace GALNELOR
{
    public class SchedulerID
    {
        public static readonly SchedulerID InvalidID = new SchedulerID();

        private SchedulerID()
        {
        }

        public static SchedulerID Create()
        {
            return new SchedulerID();
        }
    }
}
