/*
 * Map objects that remove or rebase themselves, receiving the MapFeaturesController on each call.
 */
using UnityEngine;
using UnityEngine.UI;

using GoMap.Scripts.MapObjects;
using DALRITRO.Controller;
using DALRITRO.Client;


namespace GoMap.Scripts.MapObjects
{
    public interface IMapObject
    {
        void RemoveFromMap(MapFeaturesController controller);
        void Rebase(MapFeaturesController controller);
    }
}
