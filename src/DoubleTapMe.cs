/*
 * Gives this object's material a random color whenever it is double-tapped, listening to EasyTouch
 * only while enabled.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

	public class DoubleTapMe : MonoBehaviour {

		void OnEnable(){
			EasyTouch.On_DoubleTap += On_DoubleTap;
		}
	
		void OnDisable(){
			UnsubscribeEvent();
		}
		
		void OnDestroy(){
			UnsubscribeEvent();
		}
		
		void UnsubscribeEvent(){
			EasyTouch.On_DoubleTap -= On_DoubleTap;
		}

		void On_DoubleTap( Gesture gesture){

			// The event is global, so double taps picked on other objects are ignored.
			if ( gesture.pickedObject == this.gameObject){
				this.gameObject.GetComponent<Renderer>().material.color = new Color( Random.Range (0f,1f), Random.Range(0f,1f),Random.Range(0f,1f));
			}
		}
	}
