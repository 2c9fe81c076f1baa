// Stand-in for UnityEngine's LayerMask (part of the plain Unity engine stand-in, see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };

        // serialized, as Unity keeps a LayerMask field of a prefab
        [SerializeField] private int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int value) => new LayerMask { mask = value };

        // -1 when the name is unknown.
        public static int NameToLayer(string layerName)
        {
            return layerName != null && layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }

        // Stand-in only: names a layer, as the project's tag manager would.
        public static void RegisterLayer(int layer, string layerName)
        {
            layers[layerName] = layer;
        }
    }
}
