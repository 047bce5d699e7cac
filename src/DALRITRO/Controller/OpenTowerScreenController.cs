/*
 * Clicking this object asks the web view bridge to open the info screen for the tower in TowerId.
 */
using DALRITRO.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALRITRO.Controller
{
    public class OpenTowerScreenController : MonoBehaviour, IPointerClickHandler
    {
        public string TowerId;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Open info window
            GameContext.i.webViewBridge.OpenTower(TowerId);
        }
    }
}
