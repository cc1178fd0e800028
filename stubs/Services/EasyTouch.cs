// Stand-in for the EasyTouch input package (HedgehogTeam.EasyTouch): the host's touch commands
// raise its events; cameras, auto-select, auto-update and the pickable layers are kept as state,
// and picking checks auto-select and the pickable layers.
using System.Collections.Generic;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public EasyTouch.EvtType type;
        public GameObject pickedObject;
        public int fingerIndex;
        public Vector2 position;

        public Vector3 GetTouchToWorldPoint(float z) => Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
    }

    public class EasyTouch
    {
        public enum EvtType { None, On_TouchStart, On_TouchUp, On_SimpleTap, On_DoubleTap }
        public delegate void TouchHandler(Gesture gesture);

        public static event TouchHandler On_TouchStart, On_TouchUp, On_SimpleTap, On_DoubleTap;
        public static Gesture current = new Gesture();
        public static List<Camera> cameras = new List<Camera>();
        public static bool autoSelect = true, autoUpdatePickedObject = true;
        static LayerMask pickable3D = 1;

        public static void AddCamera(Camera cam, bool guiCamera) { if (!cameras.Contains(cam)) cameras.Add(cam); }
        public static void RemoveCamera(Camera cam) => cameras.Remove(cam);
        public static void SetEnableAutoSelect(bool value) => autoSelect = value;
        public static void SetAutoUpdatePickedObject(bool value) => autoUpdatePickedObject = value;
        public static LayerMask Get3DPickableLayer() => pickable3D;
        public static void Set3DPickableLayer(LayerMask mask) => pickable3D = mask;

        /// <summary>The object a touch picks: none while auto-select is off or its layer is not pickable.</summary>
        public static GameObject Pick(GameObject target) =>
            target != null && autoSelect && (pickable3D.value & 1 << target.layer) != 0 ? target : null;

        public static void Raise(EvtType type, Gesture g)
        {
            g.type = type;
            current = g;
            var handler = type == EvtType.On_TouchStart ? On_TouchStart : type == EvtType.On_TouchUp ? On_TouchUp
                : type == EvtType.On_SimpleTap ? On_SimpleTap : On_DoubleTap;
            handler?.Invoke(g);
        }
    }
}
