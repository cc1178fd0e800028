/*
 * Spawns a copy of touchGameObject wherever a touch starts over no picked object, and tells the
 * copy which finger created it.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

	public class MutliFingersScreenTouch : MonoBehaviour {

		public GameObject touchGameObject;

		void OnEnable(){
			EasyTouch.On_TouchStart += On_TouchStart;
		}
		void OnDisable(){
			EasyTouch.On_TouchStart -= On_TouchStart;
		}
		void OnDestroy(){
			EasyTouch.On_TouchStart -= On_TouchStart;
		}

		void On_TouchStart(Gesture gesture){
			// If touch over no finger
			if ( gesture.pickedObject == null){
				Vector3 pos = gesture.GetTouchToWorldPoint(5);
				GameObject go =  Instantiate( touchGameObject, pos, Quaternion.identity);
				// The spawned prefab must carry a FingerTouch component.
				go.GetComponent<FingerTouch>().InitTouch( gesture.fingerIndex);
			}

		}
	}
