/*
 * Wraps one FMapUser record as a map object whose lifecycle is AddToMap, then any number of Update
 * or Rebase calls, then RemoveFromMap. AddToMap clones the avatar template under the users
 * container, positions it and registers in objectPosMap under the user id string. Update swaps in
 * a newer record and repositions the existing clone without re-registering. The record passed must
 * carry the same id, because RemoveFromMap uses the stored record's id as the key.
 */
using DALRITRO.Controller;
using Gen;
using net.dalnotro.ssg.game.go;
using UnityEngine;

namespace GoMap.Scripts.MapObjects
{
    /// <summary>
    /// A single player drawn from the avatar template; a tap opens the player's screen.
    /// </summary>
    public class MapUser : IMapObject
    {
        /// <summary>
        /// Counts the snapshots applied to the map.
        /// </summary>
        public static int globalUsersUpdateCounter;

        private FMapUser _user;
        private GameObject _gameObject;

        public MapUser(FMapUser user)
        {
            _user = user;
        }

        public void AddToMap(MapFeaturesController controller)
        {
            _gameObject = Object.Instantiate(controller.UserAvatarTemplate);
            _gameObject.transform.parent = controller.users.transform;
            Rebase(controller);

            _gameObject.GetComponent<OpenUserScreenController>().UserId = FUUIDUtils.toString(_user.id);

            controller.objectPosMap[FUUIDUtils.toString(_user.id)] = this;
        }

        public void Update(MapFeaturesController controller, FMapUser user)
        {
            _user = user;
            Rebase(controller);
        }

        public void RemoveFromMap(MapFeaturesController controller)
        {
            controller.objectPosMap.Remove(FUUIDUtils.toString(_user.id));
            Object.Destroy(_gameObject);
        }

        public void Rebase(MapFeaturesController controller)
        {
            _gameObject.transform.position = controller.Map.MapPosition(new LatLon(_user.latitude, _user.longitude), controller.UserGroundOffset);
        }
    }
}
