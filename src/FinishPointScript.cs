using UnityEngine;

public class FinishPointScript : MonoBehaviour {

    public Sprite[] sprites;

    public SpriteRenderer spriteRenderer;
    private int i;

    private float speed = 0.15f;

	// Use this for initialization
	void Start () {

        GameValues.Instance.GameFinishPosition = transform.position;
        i = 0;        
        
	}

    /// <summary>
    /// Shows sprites 0 to 6, one each 0.15 seconds, so sprites needs at least seven entries.
    /// </summary>
    public void anim()
    {
        if (i > 6) return;
        spriteRenderer.sprite = sprites[i];
        i++;        
        Invoke("anim", speed);
    }
}
