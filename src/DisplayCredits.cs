using UnityEngine;
using TMPro;

public class DisplayCredits : MonoBehaviour
{
    private TextMeshProUGUI crText;

    // Use this for initialization
    void Start()
    {
        crText = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so any change to currentCredits shows at once.
        crText.text = GameValues.Instance.currentCredits.ToString();
    }
}
