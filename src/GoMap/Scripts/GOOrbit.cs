using UnityEngine;

namespace GoMap.Scripts
{
    /// <summary>
    /// The main camera's orbit controller. PrivateTowerDragController sets freeze while a tower is
    /// dragged.
    /// </summary>
    public class GOOrbit : MonoBehaviour
    {
        public bool freeze;
    }
}
