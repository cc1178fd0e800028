/*
 * Loops the map background through sprite frames every 0.1 s while enabled. Escape or disabling
 * shows the menu canvas and hides the map canvas.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

	public GameObject CanvasMenu;
	public GameObject CanvasMap;

	public Sprite[] BgAnimation;
	int animationNum;
	public UnityEngine.UI.Image ImageBG;

	void OnEnable()
	{
		animationNum = 0;
		// Runs every 0.1 s while the map shows; OnDisable cancels it.
		InvokeRepeating ("BGAnimation", 0.1f, 0.1f);
	}


	void OnDisable()
	{
		CancelInvoke ();
		CanvasMenu.SetActive (true);
		CanvasMap.SetActive (false);
	}

	void BGAnimation()
	{
		// Wraps back to the first frame once past the last, so the frames loop.
		if (animationNum > BgAnimation.Length - 1) 
			animationNum = 0;

		ImageBG.sprite = BgAnimation [animationNum];
		animationNum++;
	}

	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			CanvasMenu.SetActive(true);
			CanvasMap.SetActive(false);
			gameObject.SetActive(false);
		}
	}

}
