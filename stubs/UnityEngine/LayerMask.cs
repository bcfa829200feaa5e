// Stands in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer names. Unity's built-in layers
// keep their numbers; the game's own layers (the names the code asks for) are numbered from 8 up.

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] s_Names = BuildNames();

        private int m_Bits;

        private static string[] BuildNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++) names[i] = "";
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            string[] game = { "Creature", "CreatureBoss", "Ghost", "Ground", "PickGround", "PickObj", "Player", "PlayerGhost", "Pot", "pyWall" };
            for (int i = 0; i < game.Length; i++) names[8 + i] = game[i];
            return names;
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Bits; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result = default(LayerMask);
            result.m_Bits = intVal;
            return result;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_Names.Length; i++)
                if (s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= s_Names.Length) return "";
            return s_Names[layer];
        }
    }
}
