/*
 * Pushes this body sideways every physics step with a random integer force from f up to, but not
 * including, 5; touching either side collider negates f.
 */
using System;
using UnityEngine;

public class InflaterObstacle : MonoBehaviour {

    Rigidbody2D obstacleBody;
    public int f;

	// Use this for initialization
	void Start () {
        obstacleBody = GetComponent<Rigidbody2D>();
	}
	
	void FixedUpdate () {
		obstacleBody.AddForce(new Vector2(UnityEngine.Random.Range(f,5), 0));
	}

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.name == "rightcollider")
        {
            f *= -1;
        }
        if (col.gameObject.name == "leftcollider")
        {
            f*= -1;

        }
    }

}
