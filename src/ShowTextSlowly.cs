using System.Collections;
using UnityEngine;
using TMPro;

public class ShowTextSlowly : MonoBehaviour
{
    int index = 1;
    TextMeshProUGUI textBox;
    string text;
    string SlowTextString;
    // Start is called before the first frame update
    void Start()
    {
        textBox = GetComponent<TextMeshProUGUI>();
        text = textBox.text;

        StartCoroutine(ShowText());
    }

    IEnumerator ShowText()
    {
        while(index <= text.Length)
        {
            SlowTextString = text.Substring(0, index);
            textBox.text = SlowTextString;
            index++;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
