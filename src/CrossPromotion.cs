/*
 * Downloads a plain-text list of promotion entries, picks one at random, fetches its image and
 * shows it on this object's Canvas. Start hands the Android list URL to ReadContent, which passes
 * the downloaded text to SetValues. SetValues parses name=value lines and starts GetImage, which
 * sets the child RawImage texture and enables the Canvas. OpenURL and ClosePromo both deactivate
 * the whole object afterward.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotion : MonoBehaviour
{
    GameManager manager;
    string externalFile;
    private bool ready;
    public string androidFileURL = "https://promo.example/CrossPromotion/Android/CrossPromotion_Android.txt";
    public string iosFileURL = "https://promo.example/CrossPromotion/iOS/CrossPromotion_ios.txt";

    private ArrayList storeUrls = new ArrayList();
    private ArrayList imageUrls = new ArrayList();

    private string storeUrl = string.Empty;
    private string imageUrl = string.Empty;

    void Start()
    {
        externalFile = androidFileURL;
        StartCoroutine(ReadContent());
    }

    IEnumerator ReadContent()
    {
        WWW www = new WWW(externalFile);
        yield return www;

        SetValues(www.text);
    }

    void SetValues(string properties)
    {
        StringReader propertiesReader = new StringReader(properties);

        string item = string.Empty;
        string name = string.Empty;
        string value = string.Empty;

        while ((item = propertiesReader.ReadLine()) != null)
        {
            // Spaces are stripped from the whole line, so "storeUrl = x" and a padded "disabled"
            // both match; spaces inside values are removed as well.
            item = item.Replace(" ", string.Empty);

            // A "disabled" line stops parsing at once, so no image is fetched and the promotion
            // stays hidden.
            if (item == "disabled")
            {
                return;
            }

            // Lines without '=' are skipped, and only the first '=' splits, so "a=b=c" gives name
            // "a" and value "b=c".
            int charPosition = item.IndexOf('=');
            if (charPosition < 0)
            {
                continue;
            }
            name = item.Substring(0, charPosition);
            value = item.Substring(charPosition + 1);

            if (name == "storeUrl")
            {
                storeUrls.Add(value);
            }
            else if (name == "imageUrl")
            {
                imageUrls.Add(value);
            }
        }

        // Store and image URLs pair up by position, and entries beyond the shorter list are
        // ignored; for example 3 storeUrl lines and 2 imageUrl lines give count 2.
        int count = Math.Min(storeUrls.Count, imageUrls.Count);
        if (count == 0)
        {
            return;
        }

        // The int overload of Range excludes the maximum, so the index falls in 0..count-1.
        int randomIndex = UnityEngine.Random.Range(0, count);
        storeUrl = (string)storeUrls[randomIndex];
        imageUrl = (string)imageUrls[randomIndex];

        StartCoroutine(GetImage());
    }

    IEnumerator GetImage()
    {
        WWW www = new WWW(imageUrl);
        yield return www;
        // A failed download leaves the promotion hidden.
        if (!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        // Requires a RawImage on this object or one of its children.
        GetComponentInChildren<RawImage>().texture = www.texture;
        ready = true;
        ShowPromo();
    }

    public void ShowPromo()
    {
        GetComponent<Canvas>().enabled = true;
    }

    public void OpenURL()
    {
        Application.OpenURL(storeUrl);
        gameObject.SetActive(false);
    }

    public void ClosePromo()
    {
        gameObject.SetActive(false);
    }
}
