/// <summary>
/// Empty MonoBehaviour; it declares no fields, methods or behaviour.
/// </summary>
public class TrailRendererColorChangeBasedOnSpeed : UnityEngine.MonoBehaviour {
}
