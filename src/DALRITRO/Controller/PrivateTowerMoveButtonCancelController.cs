/*
 * Cancel button for a tower move: it reopens the tower's move tab in the web view bridge by id and
 * sends no position, so the dragged placement is not submitted.
 */
using DALRITRO.Main;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace DALRITRO.Controller
{
    public class PrivateTowerMoveButtonCancelController : MonoBehaviour, IPointerClickHandler
    {
        public string TowerId;

        public void OnPointerClick(PointerEventData eventData)
        {
            // Отменяем изменения
            Main.GameContext.i.webViewBridge.OpenPrivateTowerMoveTab(TowerId);
        }
    }
}
