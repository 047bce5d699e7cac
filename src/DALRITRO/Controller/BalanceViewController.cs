using UnityEngine;

namespace DALRITRO.Controller
{
    /// <summary>
    /// The gold balance view on the map (GameContext.MapGoldView).
    /// </summary>
    public class BalanceViewController : MonoBehaviour
    {
    }
}
