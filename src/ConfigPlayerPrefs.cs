using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches tuning values from the online file once per app run and stores them as PlayerPrefs
/// integers, then reloads GameValues.
/// </summary>
public class ConfigPlayerPrefs : MonoBehaviour
{
    public static ConfigPlayerPrefs instance = null;       

    private string externalFile = string.Empty;

    //the offline file (expected to be located on the resources folder)
    public string fileName = "dynamicproperties";    
    /// <summary>
    /// Static, so it survives scene reloads; set only after a full pass of SetValues, which then
    /// skips later fetches.
    /// </summary>
    public static bool oneTimeCheck;

    void Awake()
    {

        instance = GetComponent<ConfigPlayerPrefs>();

        externalFile = "https://downloads.example/dynamic-values/android/properties.txt";
    }

	// Use this for initialization
	void Start () 
    {
        if (oneTimeCheck) return;       

        if (!PlayerPrefs.HasKey("version"))
            PlayerPrefs.SetInt("version", 0);

        StartCoroutine(SetFromExternal());                
	}

    /// <summary>
    /// set player preferences from default file (offline)
    /// </summary>
    private void SetFromDefault()
    {
        TextAsset file = Resources.Load(fileName) as TextAsset;
        SetValues(file.text);
    }

    /// <summary>
    /// set player preferences from external source url (online)
    /// </summary>
    private IEnumerator SetFromExternal()
    {
        WWW file = new WWW(externalFile);
        yield return file;
        if (!string.IsNullOrEmpty(file.error))
            SetFromDefault();
        else
            SetValues(file.text);
    }

    /// <summary>
    /// store the input parameters as player preferences
    /// </summary>
    /// <param name="properties"></param>
    private void SetValues(string properties)
    {
        StringReader strReader = new StringReader(properties);
        string line = string.Empty;
        string key = string.Empty;
        int value = -1;

        // Each line is read as "key=value" with an integer value; lines without '=' or with a
        // non-integer value are skipped.
        while ((line = strReader.ReadLine()) != null)
        {
            try
            {

                key = line.Split('=')[0];                
                value = int.Parse(line.Split('=')[1]);
            }
            catch
            {
                continue;
            }          

            if (key == "version")
                Debug.Log("DYNAMIC VALUES: current version: " + PlayerPrefs.GetInt("version") + "; available version: " + value);

            // Stops at the version line when the online version is not newer than the stored one,
            // so keys after it are not written and GameValues is not reloaded.
            if (key == "version" && value <= PlayerPrefs.GetInt("version"))
                return ;
             

            // A power-up key that is already stored is skipped, so the player's charges are kept.
            if ((key == "PowerUp_Invisible" && PlayerPrefs.HasKey("PowerUp_Invisible")) || (key == "PowerUp_Gun" && PlayerPrefs.HasKey("PowerUp_Gun")))
                continue;

            // Also stores the new version, so the same file is not applied again.
            PlayerPrefs.SetInt(key, value);
        }
        GameValues.Instance.LoadValues();
        oneTimeCheck = true;
        
    }
}
