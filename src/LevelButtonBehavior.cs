/*
 * Sets up one level-select button whose GameObject name is its level number. It hides the button
 * when a continent gate is not passed, and shows it locked or unlocked depending on whether the
 * previous level is complete. It shows the star only when this level itself is complete. Progress
 * comes from zero-based GameValues.Instance arrays, so level n reads index n-1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class LevelButtonBehavior : MonoBehaviour {

    public Image ImageStar;
    public Sprite[] LevelSprites;
    public TextMeshProUGUI Text_LevelNum;

    int levelNum;
	// Use this for initialization
	void Start () {
        // int.Parse throws unless the name is a plain integer such as "12".
        levelNum = int.Parse(gameObject.name);
        Text_LevelNum.text = gameObject.name;

        // The gates stack: level 11 and up needs index 9 (level 10) complete and continent 1
        // unlocked, with matching checks at 21, 31 and 41.
        if (levelNum > 10 )
        {
            if (GameValues.Instance.levelCompleted[9] == 0 || GameValues.Instance.continentsUnlocked[1] == 0)
            {
                gameObject.SetActive(false);
            }
        }

        if (levelNum > 20)
        {
            if (GameValues.Instance.levelCompleted[19] == 0 || GameValues.Instance.continentsUnlocked[2]==0)
            {
                gameObject.SetActive(false);
            }
        }

        if (levelNum > 30)
        {
            if (GameValues.Instance.levelCompleted[29] == 0 || GameValues.Instance.continentsUnlocked[3]==0)
            {
                gameObject.SetActive(false);
            }
        }

        if (levelNum > 40)
        {
            if (GameValues.Instance.levelCompleted[39] == 0 || GameValues.Instance.continentsUnlocked[4] == 0)
            {
                gameObject.SetActive(false);
            }
        }

        if (levelNum==1 ||GameValues.Instance.levelCompleted[levelNum-2]==1)
        {
            gameObject.GetComponent<Image>().sprite = LevelSprites[1];
            gameObject.GetComponent<Button>().interactable = true;
            
        }
        else
        {
            gameObject.GetComponent<Image>().sprite = LevelSprites[0];
            gameObject.GetComponent<Button>().interactable = false;
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (GameValues.Instance.levelCompleted[levelNum-1]==0)
        {
            ImageStar.gameObject.SetActive(false);
        }



        
	}

    public void LockUnlockLevel()
    {
       



    }

	
	// Update is called once per frame
	void Update () {

    }
}
