/*
 * Counts splashScreenDuration down each frame. Once it drops below zero, it starts a fade and
 * loads the Menu scene when the fade ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    public float splashScreenDuration = 3;
    bool splashScreenOn = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(splashScreenOn)
        {
            if(splashScreenDuration >= 0)
            {
                splashScreenDuration -= Time.deltaTime;
            }
            else
            {
                // Clearing the flag first makes the fade and the Invoke happen only once.
                splashScreenOn = false;
                float fadeTime = Fading.instance.BeginFade(1);
                Invoke("LoadMainMenuAfterFading", fadeTime);
            }
        }
    }
    void LoadMainMenuAfterFading()
    {
        SceneManager.LoadScene("Menu");
    }
    
}
