// Stand-in for UnityEngine's LayerMask (a fixed layer table), KeyCode, ForceMode and RigidbodyConstraints.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public static int NameToLayer(string name) => name switch
        {
            "Default" => 0,
            "Floor" => 8,
            _ => -1
        };
    }

    public enum KeyCode { D = 100, Q = 113 }

    public enum ForceMode { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }
}
