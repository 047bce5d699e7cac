/*
 * Represents a group of nearby players as one map object keyed by their comma-joined id strings;
 * for example, ids a and b give the key "a,b". AddToMap clones the aggregated template under the
 * users container, places it at the first member's coordinates, passes the key to the tap handler
 * and registers under it. Update only replaces the record used for position. The member list and
 * key are fixed at construction, so a change in membership needs a new instance.
 */
using System.Collections.Generic;
using DALRITRO.Controller;
using Gen;
using net.dalnotro.ssg.game.go;
using UnityEngine;

namespace GoMap.Scripts.MapObjects
{
    /// <summary>
    /// Players near one another drawn as one object at the first member's position. The controller
    /// stores it under every member id; objectPosMap holds it once, under the joined ids.
    /// </summary>
    public class MapUsersAgregation : IMapObject
    {
        private readonly List<string> _usersIds = new List<string>();
        private readonly string _key;
        private FMapUser _first;
        private GameObject _gameObject;

        public MapUsersAgregation(List<FMapUser> users)
        {
            foreach (FMapUser user in users)
            {
                _usersIds.Add(FUUIDUtils.toString(user.id));
            }

            _key = string.Join(",", _usersIds);
            // users must be non-empty: an empty list throws here, and the first element sets the
            // position.
            _first = users[0];
        }

        public void AddToMap(MapFeaturesController controller)
        {
            _gameObject = Object.Instantiate(controller.AggregatedUserTemplate);
            _gameObject.transform.parent = controller.users.transform;
            Rebase(controller);

            _gameObject.GetComponent<OpenAggregatedUsersScreenController>().UserIds = _key;

            controller.objectPosMap[_key] = this;
        }

        public ICollection<string> GetUsersIds()
        {
            // This returns the internal list itself, not a copy.
            return _usersIds;
        }

        public void Update(MapFeaturesController controller, FMapUser first)
        {
            _first = first;
            Rebase(controller);
        }

        public void RemoveFromMap(MapFeaturesController controller)
        {
            controller.objectPosMap.Remove(_key);
            Object.Destroy(_gameObject);
        }

        public void Rebase(MapFeaturesController controller)
        {
            _gameObject.transform.position = controller.Map.MapPosition(new LatLon(_first.latitude, _first.longitude), controller.UserGroundOffset);
        }
    }
}
