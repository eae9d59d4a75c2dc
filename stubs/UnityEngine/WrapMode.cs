// Stand-in for UnityEngine.WrapMode (Unity 5): how an animation state behaves at its end.
namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
}
