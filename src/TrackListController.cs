using UnityEngine;
using UnityEngine.UI;

public class TrackListController : MonoBehaviour
{
    [Header("Set References")]
    public Text headerText;
    public Transform trackListContentTransform;

    [Header("Prefabs Settings")]
    public TrackInfoPanel trackInfoPrefab;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetHeaderText(string text) {
        this.headerText.text = text;
    }

    public void HandleTrackCategoryChanged() {
        
    }
}
