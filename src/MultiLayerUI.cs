/*
 * UI toggle handlers that switch EasyTouch's auto-select and picked-object auto-update settings,
 * and add or remove layers 8, 9 and 10 in its 3D pickable layer mask.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

	public class MultiLayerUI : MonoBehaviour {

		public void SetAutoSelect( bool value){
			EasyTouch.SetEnableAutoSelect( value);
		}

		public void SetAutoUpdate( bool value){
			EasyTouch.SetAutoUpdatePickedObject( value);
		}

		public void Layer1( bool value){
			LayerMask layer = EasyTouch.Get3DPickableLayer();
			if ( value)
				layer |= 1 << 8;
			else{
				// This clears the bit by De Morgan: ~(~mask | bit) equals mask & ~bit, so mask
				// 0x700 with bit 8 gives 0x600.
				layer = ~layer;
				layer = ~(layer | (1 << 8));
			}
				
			EasyTouch.Set3DPickableLayer( layer);
		}

		public void Layer2( bool value){
			LayerMask layer = EasyTouch.Get3DPickableLayer();
			if ( value)
				layer |= 1 << 9;
			else{
				layer = ~layer;
				layer = ~(layer | (1 << 9));
			}
			
			EasyTouch.Set3DPickableLayer( layer);
		}

		public void Layer3( bool value){
			LayerMask layer = EasyTouch.Get3DPickableLayer();
			if ( value)
				layer |= 1 << 10;
			else{
				layer = ~layer;
				layer = ~(layer | (1 << 10));
			}
			
			EasyTouch.Set3DPickableLayer( layer);
		}

}
