/*
 * Swaps in the cleared-dot sprite when the previous level is done; the parent is named by its
 * level number, so "3" reads levelCompleted[1].
 */
using UnityEngine;
using UnityEngine.UI;

public class DotsBehavior : MonoBehaviour {

    public Sprite LevelClearedDot;
	
	// Use this for initialization
	void Start () 
    {        
        int currentLevel = System.Int32.Parse(this.transform.parent.gameObject.name);
        if (currentLevel == 1 || GameValues.Instance.levelCompleted[currentLevel - 2] == 1)
        {
            this.gameObject.GetComponent<Image>().sprite = LevelClearedDot;
        }        
	}
}
