/*
 * Clicking this object asks the web view bridge to open the info screen for the user in UserId.
 */
using DALRITRO.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALRITRO.Controller
{
    public class OpenUserScreenController : MonoBehaviour, IPointerClickHandler
    {
        public string UserId;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Open info window
            GameContext.i.webViewBridge.OpenUser(UserId);
        }
    }
}
