/*
 * Typewriter effect: captures the label's text at Start, then reveals one more character every 0.2
 * s. A 10-character text takes about 2 s. An empty text leaves the label empty.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class ShowTextSlowly : MonoBehaviour
{
    int index = 1;
    TextMeshProUGUI textBox;
    string text;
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
            textBox.text = text.Substring(0, index);
            index++;
            yield return new WaitForSeconds(0.2f);
        }
    }
}
