// Stand-in for UnityEngine's Animator (parameters only; no animation runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; bools.TryGetValue(name, out v); return v; }
        // Playback mode is never started here, so there is nothing to stop (as in Unity outside playback mode).
        public void StopPlayback() { }
    }
}
