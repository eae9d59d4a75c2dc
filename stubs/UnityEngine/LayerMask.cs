// Stand-in for UnityEngine.LayerMask (Unity 5): a bit mask of layers, and the project's layer names.
// The layer table: Unity's built-in layers plus the game's own names. The game's masks fix the platform layers
// (25088 = 9, 13, 14; EdgeColliderPlatformMask 16384 = 14) and its ray masks add 18-20 (1835520, 1860096).
namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "UIHigh";
            names[9] = "Platforms";
            names[10] = "Player";
            names[11] = "Enemies";
            names[12] = "Goods";
            names[13] = "MovingPlatforms";
            names[14] = "OneWayPlatforms";
            names[15] = "Projectile";
            names[16] = "FrontStage";
            names[17] = "Magnet";
            names[18] = "NatureCan";
            names[19] = "Box";
            names[20] = "Organ";
        }

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < names.Length; i++)
                if (names[i] == layerName) return i;
            return -1;
        }
    }
}
