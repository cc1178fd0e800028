using UnityEngine;
using HedgehogTeam.EasyTouch;

	/// <summary>
	/// The marker of one finger's touch; it removes itself when that finger lifts.
	/// </summary>
	public class FingerTouch : MonoBehaviour {

		private int fingerIndex;

		void OnEnable(){
			EasyTouch.On_TouchUp += On_TouchUp;
		}

		void OnDisable(){
			EasyTouch.On_TouchUp -= On_TouchUp;
		}

		void OnDestroy(){
			EasyTouch.On_TouchUp -= On_TouchUp;
		}

		public void InitTouch( int ind){
			fingerIndex = ind;
		}

		private void On_TouchUp( Gesture gesture){
			if ( gesture.fingerIndex == fingerIndex){
				Destroy( this.gameObject);
			}
		}
	}
