/*
 * A security camera that registers itself in GameManager.AllCams, casts a 1.5-unit ray along its
 * facing each physics step and sets GameManager.gm.isCaught when the ray hits Player. rotateCamera
 * turns it by targetangle after a delay, and ReviveCamera turns it back; slow cameras turn only on
 * every third rotateCamera call and show a countdown above them.
 */
using UnityEngine;
using System.Collections;

public class CameraVisionController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		targetangle = 45;
		turnnum = 0;
		GameObject.Find ("GameManager").GetComponent<GameManager> ().AllCams.Add (gameObject.GetComponent<CameraVisionController> ());
		Invoke ("SetErrorForMHLevels", 0.05f);
	}

	void SetErrorForMHLevels()
	{
		// Any maxX other than 5 lowers the ray origin by 0.5; with maxX 5 the offset stays 0.
		if (GameValues.Instance.maxX != 5) 
		{
			errorForMHLevels = 0.5f;
		}

		if (isSlowCamera)
		{
			slowCameraText = Instantiate (Resources.Load ("SlowCameraText"),transform.localPosition, Quaternion.identity)as GameObject;
			slowCameraText.transform.localPosition += new Vector3 (0.275f, 0.445f - errorForMHLevels, 0);
			slowCamText = slowCameraText.GetComponent<TextMesh> ();
			// The label shows calls left before a turn: 3 at turnnum 0, then 2, then 1, and back
			// to 3 when the camera turns.
			slowCamText.text = "" + (3 - turnnum);
		}
	}

	void FixedUpdate () {
		// The ray starts errorForMHLevels below the camera's position.
		RaycastHit2D hit = Physics2D.Raycast (transform.localPosition-new Vector3(0,errorForMHLevels,0), transform.right,1.5f);
		Debug.DrawRay (transform.localPosition-new Vector3(0,errorForMHLevels,0), transform.right * 1.5f, Color.red);
		Vector3 lDir = Quaternion.AngleAxis (targetangle, Vector3.forward) * transform.right;
		Debug.DrawRay (transform.localPosition-new Vector3(0,errorForMHLevels,0), lDir * 1.5f, Color.green);

		if(hit.collider!= null && hit.collider.gameObject.tag == "Player")
		{
			GameManager.gm.isCaught = true;
		}
	}


	public bool RotateME()
	{
		transform.Rotate (new Vector3 (0f, 0f, 45f));
		return true;
	}
	public	IEnumerator rotateCamera(float time)
	{
		yield return new WaitForSeconds (time);
		if (isSlowCamera) {
			if (turnnum < 2) {
				turnnum++;
				slowCamText.text = "" + (3 - turnnum);
			} else {
				turnnum = 0;
				slowCamText.text = "" + (3 - turnnum);
				// Probes the direction the turn would face; a non-player collider within 1.5 units
				// flips the sign, e.g. 45 to -45, so the camera turns the other way. The normal
				// branch below does the same.
				Vector3 lDir = Quaternion.AngleAxis (targetangle, Vector3.forward) * transform.right;
				RaycastHit2D hitl = Physics2D.Raycast (transform.localPosition-new Vector3(0,errorForMHLevels,0), lDir, 1.5f);
				Debug.DrawRay (transform.localPosition-new Vector3(0,errorForMHLevels,0), transform.right * targetangle * 1.5f, Color.blue);

				if(hitl.collider!= null && hitl.collider.gameObject.tag != "Player")
				{
					targetangle *= -1;
				}
				transform.Rotate (new Vector3 (0f, 0f, targetangle));
			}
		} else {
			Vector3 lDir = Quaternion.AngleAxis (targetangle, Vector3.forward) * transform.right;
			RaycastHit2D hit = Physics2D.Raycast (transform.localPosition-new Vector3(0,errorForMHLevels,0), lDir, 1.5f);
			Debug.DrawRay (transform.localPosition-new Vector3(0,errorForMHLevels,0), lDir * 1.5f, Color.blue);

			if(hit.collider!= null && hit.collider.gameObject.tag != "Player")
			{
				targetangle *= -1;
			}
			transform.Rotate (new Vector3 (0f, 0f, targetangle));
		}

	}

	public	IEnumerator ReviveCamera(float time)
	{
		yield return new WaitForSeconds (time);
		// Rotates by -targetangle, reversing a turn made with the current sign.
		transform.Rotate (new Vector3 (0f, 0f, -targetangle));
	}
	public int targetangle = 45;
	public bool isSlowCamera;
	private int turnnum;
	private float errorForMHLevels;
	private GameObject slowCameraText;
	private TextMesh slowCamText;
}
