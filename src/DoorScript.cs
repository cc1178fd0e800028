/*
 * Models a door that counts as a wall until it is opened. Start adds its local position to the
 * shared AllWallPositions list. OpenDoor removes that position, turns off the collider so things
 * can pass, spawns a child DoorAnimation object, and steps through the DoorOpeningAnimation
 * frames. After the last frame the spawned child is hidden.
 */
using UnityEngine;

public class DoorScript : MonoBehaviour {


    public Sprite[] sprites;
    public Sprite[] DoorOpeningAnimation;
    private int frame;

    private GameObject doorAnim;

	// Use this for initialization
	void Start () 
    {
        GameValues.Instance.AllWallPositions.Add(transform.localPosition);
        Debug.Log("Door: " + GameValues.Instance.AllWallPositions.Count);        
        frame = 0;
	}

    void Update()
    {
    }

    /// <summary>
    /// Steps one frame of DoorOpeningAnimation every 0.2 seconds.
    /// </summary>
    private void PlayAnimation()
    {
        if (frame >= DoorOpeningAnimation.Length)
        {
            doorAnim.SetActive(false);            
            return;
        }
        gameObject.GetComponent<SpriteRenderer>().sprite = DoorOpeningAnimation[frame++];
        Invoke("PlayAnimation", 0.2f);
    }

    public void OpenDoor()
    {
        GameValues.Instance.AllWallPositions.Remove(transform.localPosition);
        Debug.Log("Door: " + GameValues.Instance.AllWallPositions.Count);
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        // Invoke runs later, so doorAnim is already assigned when the first PlayAnimation call
        // happens.
        Invoke("PlayAnimation", 0.01f);
        doorAnim = Instantiate(Resources.Load("DoorAnimation"), transform.position, Quaternion.identity) as GameObject;
        doorAnim.transform.parent = this.gameObject.transform;
        doorAnim.transform.localScale = new Vector3(1, 1, 1);
    }
	
}
