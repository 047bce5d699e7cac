/*
 * Wraps one FMapTower record as a map object. AddToMap clones the skin's template under the towers
 * container, places it, gives the tower id to its tap handler and registers itself in objectPosMap
 * under that id. Rebase recomputes the world position from the stored coordinates and can be
 * called again after the map shifts. RemoveFromMap undoes the registration and destroys the clone.
 * AddToMap must run before Rebase, GetGameObject or GetPos, since they use the clone.
 */
using DALRITRO.Controller;
using Gen;
using net.dalnotro.ssg.game.go;
using UnityEngine;

namespace GoMap.Scripts.MapObjects
{
    /// <summary>
    /// A tower drawn from its server record, using the template of its skin. In move mode its tap
    /// does not open the tower screen.
    /// </summary>
    public class MapTower : IMapObject
    {
        private readonly FMapTower _tower;
        private GameObject _gameObject;

        public MapTower(FMapTower tower)
        {
            _tower = tower;
        }

        public void AddToMap(MapFeaturesController controller, bool moveMode = false)
        {
            // The skin value indexes towerTemplates directly, so it must be a valid index there.
            _gameObject = Object.Instantiate(controller.towerTemplates[_tower.skin]);
            _gameObject.transform.parent = controller.towers.transform;
            Rebase(controller);

            OpenTowerScreenController openScreen = _gameObject.GetComponent<OpenTowerScreenController>();
            openScreen.TowerId = FUUIDUtils.toString(_tower.id);
            // The component is disabled rather than removed, so the id stays assigned while taps
            // are off.
            openScreen.enabled = !moveMode;

            controller.objectPosMap[FUUIDUtils.toString(_tower.id)] = this;
        }

        public void RemoveFromMap(MapFeaturesController controller)
        {
            controller.objectPosMap.Remove(FUUIDUtils.toString(_tower.id));
            Object.Destroy(_gameObject);
        }

        public void Rebase(MapFeaturesController controller)
        {
            _gameObject.transform.position = controller.Map.MapPosition(new LatLon(_tower.latitude, _tower.longitude), controller.TowerGroundOffset);
        }

        public FUUID GetTowerId()
        {
            return _tower.id;
        }

        public GameObject GetGameObject()
        {
            return _gameObject;
        }

        public Vector3 GetPos()
        {
            return _gameObject.transform.position;
        }
    }
}
