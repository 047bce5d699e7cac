/*
 * Clicking this object asks the web view bridge to open the aggregated users screen for the stored
 * UserIds string.
 */
using DALRITRO.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALRITRO.Controller
{
    public class OpenAggregatedUsersScreenController : MonoBehaviour, IPointerClickHandler
    {
        public string UserIds;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Open info window
            GameContext.i.webViewBridge.OpenAggregatedUsers(UserIds);
        }
    }
}
