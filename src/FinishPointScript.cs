/*
 * Stores the finish point's position in GameValues at Start; anim shows sprites 0 to 6, one every
 * 0.15 seconds, then stops, so sprites needs seven entries.
 */
using UnityEngine;

public class FinishPointScript : MonoBehaviour {

    public Sprite[] sprites;

    public SpriteRenderer spriteRenderer;
    private int frame;

    private float speed = 0.15f;

	// Use this for initialization
	void Start () {

        GameValues.Instance.GameFinishPosition = transform.position;
        frame = 0;        
        
	}

    public void anim()
    {
        if (frame > 6) return;
        spriteRenderer.sprite = sprites[frame];
        frame++;        
        Invoke("anim", speed);
    }
}
