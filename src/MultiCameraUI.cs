/*
 * Toggle handlers that add or remove the two assigned cameras from EasyTouch's camera list.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

	public class MultiCameraUI : MonoBehaviour {
		public Camera cam2;
		public Camera cam3;

		public void AddCamera2( bool value){
			AddCamera( cam2, value);
		}

		public void AddCamera3( bool value){
			AddCamera( cam3, value);
		}


		public void AddCamera( Camera cam, bool value){
			if ( value){
				EasyTouch.AddCamera (cam, false);
			}
			else
				EasyTouch.RemoveCamera( cam);
		}

}
