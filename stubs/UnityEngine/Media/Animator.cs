// Stand-in for UnityEngine's Animator (no animation runs).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
        // Playback mode is never started here, so there is nothing to stop (as in Unity outside playback mode).
        public void StopPlayback() { }
    }
}
