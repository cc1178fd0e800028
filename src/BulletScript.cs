/*
 * Handles a bullet's 2D collisions: an object tagged "Camera" is destroyed, and one tagged "Gaurd"
 * is marked dead through GuardVision, sets GameManager.timeDelay to 10, plays a hit animation and
 * gets an instance of the "zzz" resource attached as a child. The bullet destroys itself after any
 * collision, whatever it struck.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
	private GameObject guardReference;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnCollisionEnter2D(Collision2D col){
		print ("Collision " + col.gameObject.name);

		if (col.gameObject.tag == "Camera") {
			
			Destroy (col.gameObject);

		}
		if (col.gameObject.tag == "Gaurd") {
			col.gameObject.GetComponent<GuardVision> ().isDead = true;
			GameManager.timeDelay = 10;
			guardReference = col.gameObject;

			// Horizontal movers play GuardHitRight in both directions; others play GuardHitBack
			// when guardDirection is true and GuardHitFront otherwise.
			if (guardReference.GetComponent<GuardVision>().isMovingHorizontal) 
			{
				if (guardReference.GetComponent<GuardVision> ().guardDirection) 
				{
					// The Animator is switched on before Play, so the hit clip runs even if the
					// component was disabled.
					guardReference.GetComponent<Animator> ().enabled = true;
					guardReference.GetComponent<Animator>().Play("GuardHitRight");
					guardReference.GetComponent<GuardVision> ().isDead = true;
					GameObject newParticle = Instantiate (Resources.Load ("zzz"), guardReference.transform.position, Quaternion.identity)as GameObject;
					// Parenting before setting localPosition makes the offset (0.65, 0.8) relative
					// to the guard, and the effect then moves with it.
					newParticle.transform.parent = guardReference.transform;
					newParticle.transform.localPosition= new Vector3(0.65f,0.8f);

				}  
				else 
				{
					guardReference.GetComponent<Animator> ().enabled = true;
					guardReference.GetComponent<Animator>().Play("GuardHitRight");
					guardReference.GetComponent<GuardVision> ().isDead = true;
					GameObject newParticle = Instantiate (Resources.Load ("zzz"), guardReference.transform.position, Quaternion.identity)as GameObject;
					newParticle.transform.parent = guardReference.transform;
					newParticle.transform.localPosition= new Vector3(0.65f,0.8f);

				}
			} 
			else 
			{
				if (guardReference.GetComponent<GuardVision> ().guardDirection) 
				{
					guardReference.GetComponent<Animator> ().enabled = true;
					guardReference.GetComponent<Animator>().Play("GuardHitBack");
					guardReference.GetComponent<GuardVision> ().isDead = true;
					GameObject newParticle = Instantiate (Resources.Load ("zzz"), guardReference.transform.position, Quaternion.identity)as GameObject;
					newParticle.transform.parent = guardReference.transform;

					// Only the back-hit case uses a zero vertical offset.
					newParticle.transform.localPosition= new Vector3(0.65f,0,0);
				}
				else
				{
					guardReference.GetComponent<Animator> ().enabled = true;
					guardReference.GetComponent<Animator>().Play("GuardHitFront");
					guardReference.GetComponent<GuardVision> ().isDead = true;
					GameObject newParticle = Instantiate (Resources.Load ("zzz"), guardReference.transform.position, Quaternion.identity)as GameObject;
					newParticle.transform.parent = guardReference.transform;
					newParticle.transform.localPosition= new Vector3(0.65f,0.8f);

				}
			}

		}
			// Runs for every collision, including ones matching neither tag.
			Destroy (gameObject);
	}

}
