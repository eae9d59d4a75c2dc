/*
 * The timer the sequences wait on: a GameTimerScheduler of their own, so releasing the shared
 * GameTimerScheduler (as SusliksMageBulletManage does when destroyed) does not stall a sequence.
 */
namespace GALNELOR
{
    internal class SequencerTimer : GameTimerScheduler<SequencerTimer>
    {
    }
}
