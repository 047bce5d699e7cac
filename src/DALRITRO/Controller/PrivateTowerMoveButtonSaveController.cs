/*
 * Save button for a tower move: on click it sends the tower id, the map's world center
 * coordinates, the tower's current coordinates and the move price to the web view bridge.
 */
using GoMap.Scripts.MapObjects;
using DALRITRO.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;


namespace DALRITRO.Controller
{
    public class PrivateTowerMoveButtonSaveController : MonoBehaviour, IPointerClickHandler
    {
        public MapTower Tower;

        public int MovePrice;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Переносим башню
            net.dalnotro.ssg.game.go.LatLon towerPosition = MapFeaturesController.i.Map.LatLonPosition(Tower.GetPos());
            // The tower's scene position is turned back into coordinates through the map and sent
            // alongside the world center.
            Main.GameContext.i.webViewBridge.MovePrivateTower(
                FUUIDUtils.toString(Tower.GetTowerId()),
                MapFeaturesController.i.Map.WorldCenter.latitude,
                MapFeaturesController.i.Map.WorldCenter.longitude,
                towerPosition.latitude,
                towerPosition.longitude,
                MovePrice
            );
        }
    }
}
