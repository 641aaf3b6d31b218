// Stand-in for UnityEngine's LayerMask (a fixed layer table), KeyCode, ForceMode and RigidbodyConstraints.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        public static int NameToLayer(string name) => name switch
        {
            "Default" => 0,
            "Floor" => 8,
            _ => -1
        };
    }

    public enum KeyCode { None = 0, D = 100, Q = 113 }

    public enum ForceMode { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }
}
