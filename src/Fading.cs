using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's fader. BeginFade starts a fade out (1) or in (-1) and returns how long it takes, so
/// callers wait that long before they load a scene; the alpha of fadeImage moves frame by frame.
/// </summary>
public class Fading : MonoBehaviour
{
	public static Fading instance;

	public Image fadeImage;
	public float fadeSpeed = 2f;

	private float alpha = 0f;
	private int fadeDir = -1;

	void Awake()
	{
		instance = this;
	}

	// Update is called once per frame
	void Update()
	{
		alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
		if (fadeImage != null)
		{
			fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, alpha);
		}
	}

	public float BeginFade(int direction)
	{
		fadeDir = direction;
		return 1f / fadeSpeed;
	}
}
