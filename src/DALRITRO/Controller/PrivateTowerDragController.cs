/*
 * Lets the player drag the tower being moved. While a drag runs, the orbit camera is frozen, and
 * each drag step puts the tower under the pointer, clamped to MoveRadiusMeters around the world
 * origin. The first finished drag tells MapFeaturesController, which enables the Save button.
 */
using UnityEngine;
using GoMap.Scripts;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DALRITRO.Main;

namespace DALRITRO.Controller {
	public class PrivateTowerDragController: MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

		public GameObject TowerObject;

		public int MoveRadiusMeters;

		/// <summary>
		/// Makes sure the move notice is sent only once per component instance.
		/// </summary>
		bool eventTowerMovedSent;

        private void OnMove() {
            Ray worldMousePos = Camera.main.ScreenPointToRay(Input.mousePosition); 
            // The pointer ray is projected onto the ground plane y = 0; a ray that misses it leaves
            // the tower where it is.
            var plane = new Plane(Vector3.up, /* y of plane */ new Vector3(0, 0, 0) );
            // The pointer ray is cast onto the ground plane at y 0.
            if (!plane.Raycast(worldMousePos, out var distance))
            {
                return;
            }
            Vector3 sp = worldMousePos.GetPoint(distance);
            float len = sp.magnitude;
            // Clamps the hit point toward the origin: (60, 0, 80) is 100 away, so with a radius of
            // 50 the factor 0.5 moves it to (30, 0, 40); y is 0 on the plane, so the magnitude is
            // the ground distance.
            if (len > MoveRadiusMeters)
            {
                float coef = MoveRadiusMeters / len; 
                sp.x *= coef;
                sp.z *= coef;
            }
            // Height comes from the controller's TowerGroundOffset, not from the hit point.
            TowerObject.transform.position = new Vector3(sp.x, MapFeaturesController.i.TowerGroundOffset, sp.z);
        }

        public void OnBeginDrag(PointerEventData data) {
            // Freezing the orbit camera keeps the drag from also rotating the view until OnEndDrag
            // releases it.
            Camera.main.GetComponent<GOOrbit>().freeze = true;    
        }

        public void OnDrag(PointerEventData data) {
            OnMove();
        }

        public void OnEndDrag(PointerEventData eventData) {
            Camera.main.GetComponent<GOOrbit>().freeze = false;
            // По драгу двигали, посылаем событие
            if (eventTowerMovedSent == false)
            {
                MapFeaturesController.i.OnTowerMoved();
                eventTowerMovedSent = true;
            }
        }

    }
}
