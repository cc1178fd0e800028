/*
 * Counts app sessions in PlayerPrefs and activates the cross-promotion object from the second
 * session on. The static checkSession flag makes only the first Start after launch increment the
 * stored count. Later Starts in the same run, such as after a scene reload, only read the stored
 * count.
 */
using UnityEngine;

public class MyCrossPromotion : MonoBehaviour
{
    public static bool checkSession=true;
    public GameObject crossPromotion;
    private int gameplaySessions;

    // Use this for initialization
    void Start()
    {
        if (checkSession)
        {
            if (!PlayerPrefs.HasKey("gameplaySessions"))
            {
                gameplaySessions = 1;
                PlayerPrefs.SetInt("gameplaySessions", 1);
                print("======>>First Time " + gameplaySessions);
                print("======>> Value set is " + PlayerPrefs.GetInt("gameplaySessions"));
            }
            else
            {
                gameplaySessions = PlayerPrefs.GetInt("gameplaySessions");
                print("======>>Previous Game Play " + gameplaySessions);
                gameplaySessions = gameplaySessions + 1;
                PlayerPrefs.SetInt("gameplaySessions", gameplaySessions);
                print("======>>Setting Game Play to " + gameplaySessions);
            }

            checkSession = false;
        }
        else
        {
            gameplaySessions = PlayerPrefs.GetInt("gameplaySessions");
            print("======>>Game Play is " + gameplaySessions);
        }

        print("======>> Game Play Session " + gameplaySessions);
        // On the very first launch the code stores 1 and shows nothing; on the next launch it
        // reads 1, stores 2 and activates the promotion.
        if (gameplaySessions > 1)
        {
            Invoke("SetCrossPromotionActive", 0);
        }
    }

    void SetCrossPromotionActive()
    {
        crossPromotion.SetActive(true);
    }
}
