// Stand-in for the bl_CameraOrbit orbit camera asset; nothing of it is called.
public class bl_CameraOrbit : UnityEngine.MonoBehaviour { }
