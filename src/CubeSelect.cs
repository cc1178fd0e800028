/*
 * Turns the tapped object named "Cube" red and restores the previously highlighted one to a fixed
 * blue. It listens to the EasyTouch simple-tap event only while enabled.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

	public class CubeSelect : MonoBehaviour {
		
		private GameObject cube;
		
		void OnEnable(){
			EasyTouch.On_SimpleTap += On_SimpleTap;
		}
		
		void OnDisable(){
			EasyTouch.On_SimpleTap -= On_SimpleTap;
		}

		void OnDestroy(){
			EasyTouch.On_SimpleTap -= On_SimpleTap;
		}
		
		// Use this for initialization
		void Start () {
			cube = null;	
		}
		
		private void On_SimpleTap( Gesture gesture){
			if ( gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){
				// The previous selection is restored before it is replaced; tapping the same cube
				// again simply turns it red again.
				ResetColor();
				
				cube = gesture.pickedObject;
				cube.GetComponent<Renderer>().material.color = Color.red;
			}
		}
		
		private void ResetColor(){
			if ( cube != null){
					cube.GetComponent<Renderer>().material.color = ( new Color( 60f/255f, 143f/255f, 201f/255f, 1));
			}
		}
	}
