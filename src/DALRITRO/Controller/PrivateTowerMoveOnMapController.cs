/*
 * Handles taps on the move area. A tap that is not part of a drag moves the tower to the tapped
 * ground point, clamped to MoveRadiusMeters around the world origin, and the first such tap tells
 * MapFeaturesController to enable Save. Drag begin and end callbacks set and clear a flag so that
 * drags over the area do not count as taps.
 */
using UnityEngine;
using GoMap.Scripts;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using net.dalnotro.ssg.game.go;

namespace DALRITRO.Controller {
	public class PrivateTowerMoveOnMapController: MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IEndDragHandler {
		
        public GameObject TowerObject;

        public int MoveRadiusMeters;

        bool onClickEnabled;

        /// <summary>
        /// Makes sure the move notice is sent only once per component instance.
        /// </summary>
        bool eventTowerMovedSent;

		/// <summary>
		/// True between drag begin and drag end, and checked by OnPointerClick.
		/// </summary>
		bool dragged;

        private void OnMove()
        {
            Ray worldMousePos = Camera.main.ScreenPointToRay(Input.mousePosition); 
            var plane = new Plane(Vector3.up, /* y of plane */ new Vector3(0, 0, 0) );
            if (!plane.Raycast(worldMousePos, out var distance))
            {
                return;
            }
            Vector3 sp = worldMousePos.GetPoint(distance);
            float len = sp.magnitude;
            // Same clamp as the drag controller: a hit 100 away with a radius of 50 is scaled by
            // 0.5 toward the origin.
            if (len > MoveRadiusMeters)
            {
                float coef = MoveRadiusMeters / len; 
                sp.x *= coef;
                sp.z *= coef;
            }
            TowerObject.transform.position = new Vector3(sp.x, MapFeaturesController.i.TowerGroundOffset, sp.z);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click that ends a drag is ignored, so panning over the area does not relocate the
            // tower.
            if (!dragged)
            {
                // OnClick
                OnMove();
                if (eventTowerMovedSent == false)
                {
                    MapFeaturesController.i.OnTowerMoved();
                    eventTowerMovedSent = true;
                }
            }
        }

        public void OnBeginDrag(PointerEventData data) {
       		dragged = true;   	
        }

        public void OnEndDrag(PointerEventData eventData) {
   			dragged = false;
        }

        public void Update() {
            if (Input.touchCount == 3)
            {
                onClickEnabled = true;
            }

            if (Input.touchCount == 4)
            {
                onClickEnabled = false;
            }
        }

    }
}
