/*
 * Keeps the scene's towers and nearby users in step with map feature data fetched from the server,
 * and runs a separate tower-move mode. Update polls ForceFeaturesUpdate on an interval, and the
 * reply goes through UpdateMapFeatures to UpdateTowers, which adds and removes MapTower objects by
 * id. It then goes to UpdateUsers, which groups users standing close together into
 * MapUsersAgregation objects and shows the rest as single MapUser objects. ForceMoveTowerMapUpdate
 * instead fetches towers around a chosen point, and UpdateTowerMoveMapFeatures rebases the map
 * there, hides the user marker and builds the Save/Cancel canvas, the move area and the drag
 * platform. While _moveTowerMode is set, polling and Rebase are skipped, and the next
 * UpdateMapFeatures call leaves the mode and rebuilds everything from empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using game.util;
using GoMap.Scripts;
using GoMap.Scripts.MapObjects;
using Gen;
using net.dalnotro.ssg.game.go;
using Sharpen;
using UnityEngine;
using Util;
using Color = UnityEngine.Color;
using GameObject = UnityEngine.GameObject;
using Object = UnityEngine.Object;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;

namespace DALRITRO.Controller
{
    public class MapFeaturesController : MonoBehaviour
    {
        /// <summary>
        /// Static handle set in Awake, so the last instance to wake wins; the drag, move-area and
        /// Save button controllers reach this controller through it.
        /// </summary>
        public static MapFeaturesController i = null;

        /// <summary>
        /// Container objects created in Awake and attached as children of this object, hidden in
        /// the inspector because they are only assigned at runtime.
        /// </summary>
        [HideInInspector]
        public GameObject towers;

        [HideInInspector]
        public GameObject users;

        [HideInInspector]
        public GameObject tilesLoadres;

        public GameObject CurrentUserTemplate;
        /// <summary>
        /// Marker for the local user, created lazily by OnAvatarMoved, destroyed on entering move
        /// mode and recreated on leaving it.
        /// </summary>
        private GameObject _currentUserObject = null;
        private bool _currentUserAvatarReceived = false;

        public GoMap.Scripts.GoMap Map;

        public GameObject[] towerTemplates;

        public GameObject UserAvatarTemplate;

        public GameObject AggregatedUserTemplate;

        public GameObject MainCamera;

        public GoAvatar GoAvatar;

        /// <summary>
        /// Towers placed on the map, keyed by tower id string; UpdateTowers only adds and removes
        /// entries and never touches an existing one.
        /// </summary>
        private readonly Dictionary<string, MapTower> mapTowers = new Dictionary<string, MapTower>();

        /// <summary>
        /// Maps each displayed user id to the object showing it: a MapUser for a lone user, or one
        /// MapUsersAgregation shared by every id in its group, so a single aggregation appears
        /// under several keys.
        /// </summary>
        private readonly Dictionary<string, IMapObject> mapUsers = new Dictionary<string, IMapObject>();

        /// <summary>
        /// Each entry is asked to Rebase itself against this controller whenever Rebase runs.
        /// </summary>
        public readonly Dictionary<string, IMapObject> objectPosMap = new Dictionary<string, IMapObject>();

        public int UserGroundOffset = 10;

        /// <summary>
        /// Height given to towers; the drag and move-area controllers use it as the y of the tower
        /// they move.
        /// </summary>
        public int TowerGroundOffset = 5;

        public string DebugPhone = "+376123456";

        public string DebugHost = "localhost:8080";

        /// <summary>
        /// Starts at float.MinValue, so the first Update after init already exceeds any interval
        /// and fetches at once.
        /// </summary>
        private float _lastUpdateTime = float.MinValue;

        private DALRITRO.Client.UserClient _userClient = null;

        /// <summary>
        /// Filled in Awake, and again in IsInited if it is still null at that point.
        /// </summary>
        private FUUID _userId = null;

        /// <summary>
        /// True while a features or towers request is in flight; Update starts no new poll until
        /// the success or failure callback clears it.
        /// </summary>
        private bool _featuresUpdating = false;

        // --------- Tower move

        public GameObject TowerMoveButtonsCanvasTemplate;
        /// <summary>
        /// Canvas whose children must be named exactly ButtonSave and ButtonCancel, because
        /// UpdateTowerMoveMapFeatures and OnTowerMoved look them up by those names.
        /// </summary>
        private GameObject _towerMoveButtonsCanvasObject;

        public GameObject TowerMoveAreaTemplate;
        private GameObject _towerMoveAreaObject;

        public GameObject TowerMovePlatformTemplate;

        /// <summary>
        /// Tower picked for moving; its id is compared with the requested one to skip rebuilding
        /// when the same tower is asked for again.
        /// </summary>
        private MapTower _movedMapTower;

        /// <summary>
        /// Set by UpdateTowerMoveMapFeatures and cleared by UpdateMapFeatures; while it is set,
        /// Update does not poll and Rebase does nothing.
        /// </summary>
        private bool _moveTowerMode;

        // --------- Tower move

        protected void Awake()
        {
            i = this;
            
            _userClient = Main.GameContext.i.userClient;
            _userId = FUUIDUtils.toFUUID(Main.GameContext.i.ClientSettings.GetUserUuid());

            towers = new GameObject("Towers");
            users = new GameObject("Users");
            tilesLoadres = new GameObject("Tiles");

            this.gameObject.AddChild(towers);
            this.gameObject.AddChild(users);
            this.gameObject.AddChild(tilesLoadres);
        }

        private void SetupCurrentUserObject()
        {
            _currentUserObject = Object.Instantiate(CurrentUserTemplate);
            _currentUserObject.name = "CurrentUser";

            // Placed at the map's current world center at height 10, the same height OnAvatarMoved
            // uses.
            _currentUserObject.transform.position = Map.MapPosition(Map.WorldCenter.ToLatLon(), 10f);

            _currentUserObject.transform.parent = transform;
        }

        public void Rebase()
        {
            // The move-mode layout is only rebuilt through UpdateTowerMoveMapFeatures, so no
            // objects are shifted here while it is active.
            if (_moveTowerMode)
            {
                return;
            }

            foreach (KeyValuePair<string, IMapObject> keyValuePair in objectPosMap)
            {
                keyValuePair.Value.Rebase(this);
            }
            
            // Requests features for the new position; this returns at once when IsInited fails.
            ForceFeaturesUpdate();
        }

        public void OnAvatarMoved(Vector3 position)
        {
            // The marker may be missing, either on the first move or after move mode destroyed it.
            if (_currentUserObject == null)
            {
                SetupCurrentUserObject();
            }

            _currentUserObject.transform.position = position.WithY(10f);
        }
        
        /// <summary>
        /// Reconciles mapUsers with the incoming list in four passes: drop vanished ids, cluster
        /// the rest, reuse or rebuild each cluster's aggregation, then update or create lone users.
        /// Clustering is greedy and not transitive: in feature order, each still-free user takes
        /// every other free user within range of itself. With range 20, if A and B are 15 apart, B
        /// and C are 15 apart, and A and C are 30 apart, the group is {A, B}, and C, with no free
        /// neighbour left, is shown alone.
        /// </summary>
        private void UpdateUsers(FMapFeatures features)
        {
            HashSet<string> usersIds = new HashSet<string>();

            // Shrinks as users join groups; whatever remains after clustering is shown as lone
            // users.
            HashSet<FMapUser> freeUsers = new HashSet<FMapUser>(features.users);
            
            foreach (FMapUser user in freeUsers)
            {
                string userId = FUUIDUtils.toString(user.id);
                
                usersIds.Add(userId);
            }

            // Ids are collected first because mapUsers cannot change while its keys are
            // enumerated.
            HashSet<string> deleteUsers = new HashSet<string>();
            foreach (string userId in mapUsers.Keys)
            {
                if (!usersIds.Contains(userId))
                {
                    deleteUsers.Add(userId);
                }
            }

            foreach (string userId in deleteUsers)
            {
                IMapObject mapUser = mapUsers.GetOrNull(userId);
                if (mapUser != null)
                {
                    // A vanished member takes its whole aggregation down and unregisters all of
                    // its ids, including members still present; those members no longer map to
                    // anything, so the later passes place them again.
                    if (mapUser.GetType() == typeof(MapUsersAgregation))
                    {
                        MapUsersAgregation mapUsersAgregation = (MapUsersAgregation) mapUser;
                        ICollection<string> usersIdsAgr = mapUsersAgregation.GetUsersIds();
                        foreach (string userIdAgr in usersIdsAgr)
                        {
                            mapUsers.Remove(userIdAgr);
                        }
                    }
                    else
                    {
                        mapUsers.Remove(userId);
                    }
                    
                    mapUser.RemoveFromMap(this);
                }
            }
            
            List<List<FMapUser>> usersAggregation = new List<List<FMapUser>>();
            
            foreach (FMapUser user in features.users)
            {
                // проверяем является ли пользователь свободным,
                // может текущий пользователь уже был добавлен в agregation
                if (freeUsers.Contains(user))
                {
                    // Neighbours are searched only among still-free users, so no user joins two
                    // groups.
                    HashSet<FMapUser> aggregatedUsers = NearestUsers(user, freeUsers, GetNearestUsersDistance());
                    // A user with no neighbour stays free and is drawn alone.
                    if (aggregatedUsers.Count > 0)
                    {
                        List<FMapUser> aggregationArray = new List<FMapUser>();
                        // добавляем в группу себя
                        aggregationArray.Add(user);     
                        
                        // добавляем в группу юзеров, которые находятся рядом и не были добавлены в aggregation ранее
                        aggregationArray.AddRange(aggregatedUsers);
                        
                        // удаляем пользователей, которые были добавлены в aggregation
                        foreach (FMapUser aggregatedUser in aggregationArray)
                        {
                            freeUsers.Remove(aggregatedUser);
                        }
                        
                        usersAggregation.Add(aggregationArray);
                    }
                }
            }

            // обновляем агрегацию пользователей
            if (usersAggregation.Count > 0)
            {
                foreach (List<FMapUser> mapUsersAgr in usersAggregation)
                {
                    MapUsersAgregation currAggregation = null;
                    HashSet<string> currUsersIds = new HashSet<string>();

                    bool agregationFound = true;
                    // The old aggregation is reused only if every member currently maps to one and
                    // the same MapUsersAgregation; an unmapped member, a lone MapUser or a second
                    // aggregation ends the check and forces a rebuild.
                    foreach (FMapUser mapUser in mapUsersAgr)
                    {
                        string userId = FUUIDUtils.toString(mapUser.id);

                        currUsersIds.Add(userId);
                        
                        IMapObject usersAgr = mapUsers.GetOrNull(userId);
                        if (usersAgr == null)
                        {
                            agregationFound = false;
                            break;
                        }

                        if (usersAgr.GetType() == typeof(MapUsersAgregation))
                        {
                            if (currAggregation == null)
                            {
                                currAggregation = (MapUsersAgregation) usersAgr;
                            }
                            else
                            {
                                if (currAggregation != usersAgr)
                                {
                                    agregationFound = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            agregationFound = false;
                            break;
                        }
                    }

                    if (currAggregation == null)
                    {
                        agregationFound = false;
                    }
                    else
                    {
                        if (agregationFound)
                        {
                            MapUsersAgregation usersAgr = currAggregation;
                            ICollection<string> currAggregationUsers = usersAgr.GetUsersIds();
                            // With every member mapped to it, equal counts mean the aggregation
                            // holds exactly this group; for example, an old {A, B, C} against a
                            // new {A, B} gives 2 against 3 and is rebuilt.
                            if (currUsersIds.Count != currAggregationUsers.Count)
                            {
                                agregationFound = false;
                            }
                        }
                    }

                    // если все пользователи, которые пришли с features с одной агрегацией
                    if (agregationFound)
                    {
                        // The existing aggregation is refreshed from the first member's data only.
                        currAggregation.Update(this, mapUsersAgr[0]);
                    }
                    else
                    {
                        // Tears down what each member was shown as; removing an aggregation
                        // through one member unregisters all of its ids, so later members of the
                        // same old group find nothing and are skipped.
                        foreach (FMapUser mapUser in mapUsersAgr)
                        {
                            string userId = FUUIDUtils.toString(mapUser.id);
                            
                            IMapObject mapObject = mapUsers.GetOrNull(userId);
                            if (mapObject != null)
                            {
                                if (mapObject.GetType() == typeof(MapUsersAgregation))
                                {
                                    MapUsersAgregation usersAgr = (MapUsersAgregation) mapObject;
                                    usersAgr.RemoveFromMap(this);
                                    foreach (string usersIdAgr in usersAgr.GetUsersIds())
                                    {
                                        mapUsers.Remove(usersIdAgr);
                                    }
                                }
                                else
                                {
                                    MapUser user = (MapUser) mapObject;
                                    user.RemoveFromMap(this);
                                    mapUsers.Remove(userId);
                                }
                            }
                        }

                        // Registered under every member id, so a lookup by any member later finds
                        // this one object.
                        MapUsersAgregation aggregation = new MapUsersAgregation(mapUsersAgr);
                        aggregation.AddToMap(this);

                        foreach (string userId in aggregation.GetUsersIds())
                        {
                            mapUsers[userId] = aggregation;
                        }
                    }
                }
            }

            // обновляем или создаем пользователей
            if (freeUsers.Count > 0)
            {
                // A lone user cannot reuse an aggregation it belonged to: that aggregation is
                // removed with all of its ids and a fresh MapUser is made, while an existing lone
                // MapUser is updated in place.
                foreach (FMapUser mapUser in freeUsers)
                {
                    string userId = FUUIDUtils.toString(mapUser.id);
                    IMapObject mapObject = mapUsers.GetOrNull(userId);
                    bool update = false;
                    if (mapObject != null)
                    {
                        if (mapObject.GetType() == typeof(MapUsersAgregation))
                        {
                            MapUsersAgregation agregation = (MapUsersAgregation) mapObject;
                            agregation.RemoveFromMap(this);
                            foreach (string userIdAgr in agregation.GetUsersIds())
                            {
                                mapUsers.Remove(userIdAgr);
                            }
                        }
                        else
                        {
                            update = true;
                            MapUser user = (MapUser) mapObject;
                            user.Update(this, mapUser);
                        }
                    }
                    
                    if (!update)
                    {
                        MapUser user = new MapUser(mapUser);
                        user.AddToMap(this);
                        mapUsers[userId] = user;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every other user in the set whose distance from inputUser is strictly below the
        /// limit; inputUser is skipped even though it is still in the set.
        /// </summary>
        private static HashSet<FMapUser> NearestUsers(FMapUser inputUser, HashSet<FMapUser> users, int distance)
        {
            HashSet<FMapUser> localUsers = new HashSet<FMapUser>();

            foreach (FMapUser user in users)
            {
                if (inputUser == user)
                {
                    continue;
                }
                
                if (LatLon.distanceBetween(inputUser.latitude, inputUser.longitude, user.latitude, user.longitude) < distance)
                {
                    localUsers.Add(user);
                }
            }

            return localUsers;
        }
        
        /// <summary>
        /// Grouping range from the game context, or 20 when no context exists.
        /// </summary>
        private int GetNearestUsersDistance()
        {
            if (Main.GameContext.i != null)
            {
                return Main.GameContext.i.UsersMapAggregationDistanceMeters;
            }

            return 20;
        }

        /// <summary>
        /// Adds towers seen for the first time and removes those missing from the reply; the
        /// ContainsKey check also keeps a repeated id within one reply from throwing on Add.
        /// </summary>
        private void UpdateTowers(FMapFeatures features)
        {
            HashSet<string> towerIds = new HashSet<string>();

            foreach (FMapTower tower in features.towers)
            {
                string towerId = FUUIDUtils.toString(tower.id);
                towerIds.Add(towerId);
                
                if (!mapTowers.ContainsKey(towerId))
                {
                    MapTower mapTower = new MapTower(tower);
                    mapTower.AddToMap(this);
                    mapTowers.Add(towerId, mapTower);
                }
            }
            
            // Deletions are gathered first because mapTowers cannot be modified while its keys are
            // enumerated.
            HashSet<string> deleteTowers = new HashSet<string>();
            foreach (string towerId in mapTowers.Keys)
            {
                if (!towerIds.Contains(towerId))
                {
                    deleteTowers.Add(towerId);
                }
            }

            foreach (string towerId in deleteTowers)
            {
                MapTower mapTower = mapTowers[towerId];
                mapTower.RemoveFromMap(this);
                mapTowers.Remove(towerId);
            }
        }

        // --------- Tower move
        public bool IsMoveTowerMode()
        {
            return _moveTowerMode;
        }

        public void UpdateMapFeatures(FMapFeatures features)
        {
            // Bumps a shared static counter on MapUser; Interlocked makes the increment atomic.
            Interlocked.Increment(ref MapUser.globalUsersUpdateCounter);

            // Выходим из режима перемещения если мы в него были
            if (_moveTowerMode)
            {
                _moveTowerMode = false;
                
                // The move-mode towers were added with the move flag, so both dictionaries are
                // emptied and the normal passes below rebuild every object from scratch.
                clearAllUsersAndTowers();
                
                Destroy(_towerMoveButtonsCanvasObject);
                Destroy(_towerMoveAreaObject);

                // The user marker was destroyed on entering move mode and is recreated here.
                SetupCurrentUserObject();
                
                GoAvatar.UpdateAvatarPosition();
            }

            UpdateTowers(features);

            UpdateUsers(features);
        }

        /// <summary>
        /// Removes every placed user and tower and empties both dictionaries; the loops only read
        /// the dictionaries, so Clear runs after them.
        /// </summary>
        private void clearAllUsersAndTowers()
        {
            foreach (string userId in mapUsers.Keys)
            {
                IMapObject mapUser = mapUsers.GetOrNull(userId);
                mapUser.RemoveFromMap(this);
            }
            
            mapUsers.Clear();
            
            foreach (MapTower mapTower in mapTowers.Values)
            {
                mapTower.RemoveFromMap(this);
            }
            
            mapTowers.Clear();
        }

        /// <summary>
        /// Builds the tower-move scene for towerId from a towers reply. The map rebase and avatar
        /// update run on every call, but a repeat call for the tower already being moved returns
        /// before anything is rebuilt, and a call for another tower rebuilds the towers and rewires
        /// the controls around it.
        /// </summary>
        public void UpdateTowerMoveMapFeatures(FMapFeatures features, string towerId, double latitudeInitial, double longitudeInitial, int movePrice, int moveRadiusMeters)
        {
            Interlocked.Increment(ref MapUser.globalUsersUpdateCounter);

            // Здесь переместить в центр найденной ранее локации, после получения сервером финальной авторитетной позиции
            // Передаем привязку в центр той точки где был выбран этот объект мэнэджеру(так решено) для ребейза для перемещения
            // при изменении макушки
            Map.Rebase(latitudeInitial, longitudeInitial);
            
            GoAvatar.UpdateAvatarPosition();

            // --------- чтобы сработала подгрузка тайлов вокруг
            Map.OnAvatarMoved(Map.MapPosition(new LatLon(latitudeInitial, longitudeInitial), 0f));

            // The canvas and area are created only on first entry and are reused by later calls.
            if (!_moveTowerMode)
            {
                _moveTowerMode = true;
                
                // --------- Кнопки режима
                Destroy(_currentUserObject);
                

                _towerMoveButtonsCanvasObject = Object.Instantiate(TowerMoveButtonsCanvasTemplate);
                _towerMoveButtonsCanvasObject.transform.parent = Main.GameContext.i.GetMapScreen().transform;

                _towerMoveAreaObject = Object.Instantiate(TowerMoveAreaTemplate);
                _towerMoveAreaObject.transform.parent = Map.transform;
            }
            else
            {
                // Same tower again: the towers and controls are kept as they are.
                if (towerId == FUUIDUtils.toString(_movedMapTower.GetTowerId()))
                {
                    return;
                }
            }

            // --------- Удаление ненужных объектов
            clearAllUsersAndTowers();

            // --------- Создание объектов новых
            foreach (FMapTower tower in features.towers)
            {
                // Every tower in the reply is recreated, not only the one being moved, and each is
                // added with the move flag set.
                MapTower mapTower = new MapTower(tower);
                string towerIdCurr = FUUIDUtils.toString(tower.id);
                mapTower.AddToMap(this, true);
                mapTowers.Add(towerIdCurr, mapTower);

                // ------- определяем передвигаемую
                if (towerIdCurr == towerId)
                {
                    _movedMapTower = mapTower;
                }
            }

            // --------- Добавление необходимых скриптов к кнопкам и параметры режима

            // --------- ButtonSave
            GameObject ButtonMoveSave = _towerMoveButtonsCanvasObject.transform.Find("ButtonSave").gameObject;
            ButtonMoveSave.GetComponentInChildren<UnityEngine.UI.Text>().text = "Save";
            ButtonMoveSave.GetComponent<PrivateTowerMoveButtonSaveController>().Tower = _movedMapTower;
            ButtonMoveSave.GetComponent<PrivateTowerMoveButtonSaveController>().MovePrice = movePrice;
            // Save stays disabled and inert until OnTowerMoved reports the first move, so an
            // unmoved tower cannot be submitted.
            ButtonMoveSave.GetComponent<PrivateTowerMoveButtonSaveController>().enabled = false;
            ButtonMoveSave.GetComponent<UnityEngine.UI.Button>().interactable = false;


            // --------- ButtonCancel
            GameObject ButtonMoveCancel = _towerMoveButtonsCanvasObject.transform.Find("ButtonCancel").gameObject;
            ButtonMoveCancel.GetComponentInChildren<UnityEngine.UI.Text>().text = "Cancel";
            ButtonMoveCancel.GetComponent<PrivateTowerMoveButtonCancelController>().TowerId = towerId;


            // --------- TowerMoveArea
            _towerMoveAreaObject.transform.position = Map.MapPosition(Map.WorldCenter.ToLatLon(), 1); // Размещаю на мировой карте
            // The area is scaled to the move diameter; for example, a radius of 50 gives a scale
            // of 100 on each axis.
            float diameterMeters = 2 * moveRadiusMeters;
            _towerMoveAreaObject.transform.localScale = new Vector3(diameterMeters, diameterMeters, diameterMeters);
            _towerMoveAreaObject.GetComponent<PrivateTowerMoveOnMapController>().MoveRadiusMeters = moveRadiusMeters;
            _towerMoveAreaObject.GetComponent<PrivateTowerMoveOnMapController>().TowerObject = _movedMapTower.GetGameObject();


            // -------- TowerDragArea
            GameObject towerDragAreaObject = Object.Instantiate(TowerMovePlatformTemplate);
            // The platform is parented to the moved tower so it travels with it, sits just below
            // it at y -0.1, and lets drags that start on the tower itself reach
            // PrivateTowerDragController.
            towerDragAreaObject.transform.parent = _movedMapTower.GetGameObject().transform;
            towerDragAreaObject.transform.localPosition = new Vector3(0, -0.1f, 0);
            towerDragAreaObject.transform.localScale = new Vector3(35, 35, 35);
            towerDragAreaObject.GetComponent<PrivateTowerDragController>().MoveRadiusMeters = moveRadiusMeters;
            towerDragAreaObject.GetComponent<PrivateTowerDragController>().TowerObject = _movedMapTower.GetGameObject();
        }

        /// <summary>
        /// Called by the drag and move-area controllers after their first move, and turns the Save
        /// button on.
        /// </summary>
        public void OnTowerMoved()
        {
            GameObject ButtonMoveSave = _towerMoveButtonsCanvasObject.transform.Find("ButtonSave").gameObject;
            ButtonMoveSave.GetComponent<PrivateTowerMoveButtonSaveController>().enabled = true;
            ButtonMoveSave.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        // --------- Tower move

        // --------- Packet receive
        public void ForceFeaturesUpdate()
        {
            if (!IsInited())
            {
                return;
            }
            
            // Cleared again in both the success and failure callbacks.
            _featuresUpdating = true;
            // A reply to a request sent outside move mode does not leave a move mode entered since.
            bool sentInMoveMode = _moveTowerMode;
            
            LatLon avatarPosition = GoAvatar.GetCurrentLatLon();
            _userClient.tileService.FindFeaturesForUser(avatarPosition.latitude, avatarPosition.longitude).OnSuccess(
                (FUpdate features) =>
                {
                    _featuresUpdating = false;
                    _lastUpdateTime = Time.time;
                    
                    if (Main.GameContext.i != null)
                    {
                        // A reply flagged as a full ban is not applied to the map.
                        if (Main.GameContext.i.webViewBridge.checkUpdateForFullBan(features))
                        {
                            return;
                        }
                    }
                    
                    if (features.items != null)
                    {
                        if (features.items.Count > 0)
                        {
                            // Only the first item is used, and only when it is FMapFeatures.
                            FMapFeatures mapFeatures = features.items[0] as FMapFeatures;
                            // Applying a reply to a request sent in move mode also makes
                            // UpdateMapFeatures leave that mode.
                            if (mapFeatures != null && (sentInMoveMode || !_moveTowerMode))
                            {
                                UpdateMapFeatures(mapFeatures);
                            }
                        }
                    }
                }).OnFail(
                (string error) =>
                {
                    _featuresUpdating = false;
                }
            );
        }
        
        /// <summary>
        /// Fetches only towers, around the initial point rather than the avatar, and builds move
        /// mode from the reply; a failure or a ban reply leaves the scene as it is.
        /// </summary>
        public void ForceMoveTowerMapUpdate(string towerId, double latitudeInitial, double longitudeInitial, int movePrice, int moveRadiusMeters)
        {
            if (!IsInited())
            {
                return;
            }
            
            _featuresUpdating = true;
            
            _userClient.tileService.FindTowersForUser(latitudeInitial, longitudeInitial).OnSuccess(
                (FUpdate features) =>
                {
                    _featuresUpdating = false;
                    _lastUpdateTime = Time.time;
                    
                    if (Main.GameContext.i != null)
                    {
                        if (Main.GameContext.i.webViewBridge.checkUpdateForFullBan(features))
                        {
                            return;
                        }
                    }
                    
                    if (features.items != null)
                    {
                        if (features.items.Count > 0)
                        {
                            FMapFeatures mapFeatures = features.items[0] as FMapFeatures;
                            if (mapFeatures != null)
                            {
                                Log.Info("TowerId " + (towerId != null ? towerId : "null"));
                                UpdateTowerMoveMapFeatures(mapFeatures, towerId, latitudeInitial, longitudeInitial, movePrice, moveRadiusMeters);
                            }
                        }
                    }
                }).OnFail(
                (string error) =>
                {
                    _featuresUpdating = false;
                }
            );
        }
        // --------- Packet receive

        protected void Update()
        {
            // The interval is MapUpdateInterval divided by 1000 with integer division, so 30000
            // gives 30 seconds, while anything under 1000 gives 0 and polls as soon as each reply
            // is in; with no context it is 60.
            int updateIntervalSeconds = 60;
            if (Main.GameContext.i != null)
            {
                updateIntervalSeconds = Main.GameContext.i.MapUpdateInterval / 1000;
            }

            // --------- Обновление поля переносимого объекта
            if (!_moveTowerMode)
            {
                // Polling only happens outside move mode, so the move scene stays until
                // UpdateMapFeatures is called directly.
                if (!_featuresUpdating && Time.time - _lastUpdateTime > updateIntervalSeconds)
                {
                    ForceFeaturesUpdate();
                }
            }
        }

        /// <summary>
        /// In the editor every check is skipped. Elsewhere it needs a logged-in user, a token and a
        /// running location service that the user has enabled, and on the way it fills _userClient
        /// and _userId if they are still null.
        /// </summary>
        private bool IsInited()
        {
            if (Application.isEditor)
            {
                return true;
            }

            if (Main.GameContext.i == null || !Main.GameContext.i.UserLoggedIn)
            {
                return false;
            }

            if (_userClient == null)
            {
                _userClient = Main.GameContext.i.userClient;
            }

            if (_userId == null)
            {
                _userId = FUUIDUtils.toFUUID(Main.GameContext.i.ClientSettings.GetUserUuid());
            }

            if (Main.GameContext.i.ClientSettings.GetToken() == null)
            {
                return false;
            }
            
            if (!Input.location.isEnabledByUser)
            {
                return false;
            }

            if (Input.location.status != LocationServiceStatus.Running)
            {
                return false;
            }
            
            return true;
        }
    }
}
