using UnityEngine;
using UnityEngine.UI;

public class UI_ApplyParentName : MonoBehaviour
{
    // Start is called before the first frame update
    public void Start()
    {
        GetComponent<Text>().text = transform.parent.name;
    }

}
