/*
 * Starts and stops the framework modules with the game (GameMain): the sequence data and the
 * schedulers on start; every scheduled callback and the loaded data on stop.
 */
namespace GALNELOR
{
    public static class ModuleAgents
    {
        public static void Initialize()
        {
            SequencerModule.Initialize();
            MonoSingleton<GameTimerScheduler>.GetSingleton();
            MonoSingleton<FrameScheduler>.GetSingleton();
        }

        public static void Uninitialize()
        {
            MonoSingleton<GameTimerScheduler>.SafeRelease();
            MonoSingleton<FrameScheduler>.SafeRelease();
            SequencerModule.Uninitialize();
        }
    }
}
