/*
 * Places a Unity avatar object on the map and keeps its world position and its latitude/longitude
 * pair in sync, measured in tile units relative to the map's WorldCenter. UpdateAvatarPosition
 * turns CurrentLatLon into local XZ meters, and UpdateAvatarLatLon turns the transform back into
 * coordinates. The cached _lastLatLon and _lastPosition values let each direction tell which side
 * changed, so the two directions don't undo each other. Each frame, Update applies any coordinate
 * change and rebases the map when the avatar strays too far. At most once per second, it moves the
 * avatar from a developer two-finger hold or from the device's location fix.
 */
using System.Collections.Generic;
using game.util;
using GoMap;
using net.dalnotro.ssg.game.go;
using DALRITRO.Controller;
using DALRITRO.Main;
using UnityEngine;

namespace GoMap.Scripts
{
    public class GoAvatar : MonoBehaviour
    {
        /// <summary>
        /// Time when the current two-finger hold began; zero means no hold has started yet.
        /// </summary>
        private float _fakeMoveSpeedT1;

        /// <summary>
        /// Screen positions of the two touches when the hold began; moving either by more than 10
        /// pixels restarts the hold.
        /// </summary>
        private Vector2 _fakeMoveSpeedPos1;
        private Vector2 _fakeMoveSpeedPos2;

        /// <summary>
        /// Limit on the absolute x or z world position; beyond it, Update calls Rebase.
        /// </summary>
        private static readonly double TooFarAway = 500;

        public DALRITRO.Controller.MapFeaturesController MapFeaturesController;
        /// <summary>
        /// Transform position last written or read; (1,1,1) makes the first UpdateAvatarLatLon call
        /// see a change unless the avatar sits exactly there.
        /// </summary>
        private Vector3 _lastPosition = Vector3.one;
        /// <summary>
        /// Starts at 90/180, unlike a default CurrentLatLon of 0/0, so the first
        /// UpdateAvatarPosition computes a position.
        /// </summary>
        private MutableLatLon _lastLatLon = new MutableLatLon {latitude = 90.0, longitude = 180.0};

        public float DesiredAccuracy = 50;
        public float UpdateDistance = .1f;
        public float AccelerateSpeed = 5f;

        /// <summary>
        /// Whole seconds the hold has lasted beyond 3; a positive value moves the avatar 10 × this
        /// value units per update.
        /// </summary>
        private int _fakeMoveSpeed = -1;

        /// <summary>
        /// Time of the last UpdatePos call; -1 lets the first frame pass the one-second throttle.
        /// </summary>
        private float _lastPosUpdate = -1;

        public MutableLatLon CurrentLatLon;

        /// <summary>
        /// When set to anything but None, the next UpdateAvatarPosition teleports there once and
        /// resets it to None.
        /// </summary>
        public BeautifulPlace beautifulPlace;

        [HideInInspector]
        public float Speed;

        /// <summary>
        /// Teleport targets; a non-None BeautifulPlace with no entry here makes the indexer lookup
        /// throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<BeautifulPlace, LatLon> BeautifulPlaces =
            new Dictionary<BeautifulPlace, LatLon>
            {
                {BeautifulPlace.KievLevoberezhnaya, new LatLon(50.452686, 30.597583)},
                {BeautifulPlace.KievIsland, new LatLon(50.36058, 30.57549)},
                {BeautifulPlace.KievBortnichi, new LatLon(50.38258, 30.66468)},

                {BeautifulPlace.GreekComplex, new LatLon(37.97451499202459, 23.7249755859375)},

                {BeautifulPlace.Alert, new LatLon(82.4991, -62.3377)},
                {BeautifulPlace.BangkonAirport, new LatLon(13.91456, 100.60036)},
                {BeautifulPlace.Lewistown, new LatLon(40.59743356282116, -77.57441997528078)},

                {BeautifulPlace.Zone180Lat, new LatLon(-16.97, 180)},
                {BeautifulPlace.Zone85Lon, new LatLon(85.05, 180)},
                {BeautifulPlace.ZoneS85Lon, new LatLon(-85.05, 180)},

                {BeautifulPlace.Boundary1516N, new LatLon(60.5788051196153, 30.6278)},
                {BeautifulPlace.Boundary1516S, new LatLon(-60.5788051196153, -45.9812)},
                {BeautifulPlace.Boundary1415N, new LatLon(75.7817921595353, 140.198650596548)},
                {BeautifulPlace.Boundary1415S, new LatLon(-75.7817921595353, 162.827650360019)},

                {BeautifulPlace.Sosnovoe1516N, new LatLon(60.5758476257324, 30.2279186248779)},

                {BeautifulPlace.SanPaulo, new LatLon(-23.568, -46.6887)},

                {BeautifulPlace.Yakutsk, new LatLon(62.025757, 129.684878)}
            };

        public bool IsActive() => gameObject.activeInHierarchy;

        public Vector3 GetCurrentPosition() => transform.position;

        /// <summary>
        /// Refreshes from the transform first, so moves made directly on the transform are
        /// included.
        /// </summary>
        public LatLon GetCurrentLatLon()
        {
            UpdateAvatarLatLon();
            return CurrentLatLon.ToLatLon();
        }

        /// <summary>
        /// Returns true when the transform was moved or the map was rebased, and false when nothing
        /// changed or the coordinates are unsupported.
        /// </summary>
        public bool UpdateAvatarPosition()
        {
            if (beautifulPlace != BeautifulPlace.None)
            {
                var dest = BeautifulPlaces[beautifulPlace];

                CurrentLatLon.latitude = dest.latitude;
                CurrentLatLon.longitude = dest.longitude;
                beautifulPlace = BeautifulPlace.None;
                Rebase();
                return true;
            }

            // Exact equality: this runs only when CurrentLatLon was set from outside, because
            // UpdateAvatarLatLon writes both fields together.
            if (!_lastLatLon.latitude.Equals(CurrentLatLon.latitude) ||
                !_lastLatLon.longitude.Equals(CurrentLatLon.longitude))
            {
                var tileYWorld = LatLon.tileY(MapFeaturesController.Map.WorldCenter.latitude, Tile.BaseZoom);
                var yReal = (int) System.Math.Floor(tileYWorld);

                var zoom = Tile.calcZoomNoDie(yReal);

                // The base-zoom tile size is scaled to the chosen zoom; if BaseZoom minus zoom is
                // 2, sizeMeters is four times the base size.
                var sizeMeters = (float) (Tile.sizeMeters(tileYWorld, Tile.BaseZoom) * (1 << (Tile.BaseZoom - zoom)));

                    // The cache is updated before the support check, so an unsupported coordinate
                    // is not retried every frame until it changes again.
                    _lastLatLon.latitude = CurrentLatLon.latitude;
                    _lastLatLon.longitude = CurrentLatLon.longitude;

                if (!LatLon.isSupported(CurrentLatLon.latitude, CurrentLatLon.longitude))
                {
                    return false;
                }

                // x is current tileX minus center tileX, times sizeMeters; a difference of 0.5
                // tiles with sizeMeters 200 gives x = 100.
                _lastPosition.x = (float) (LatLon.tileX(CurrentLatLon.longitude, zoom) -
                                           LatLon.tileX(
                                               MapFeaturesController.Map.WorldCenter.longitude,
                                               zoom)
                                          ) * sizeMeters;
                _lastPosition.y = 0;
                // The subtraction order is the reverse of x, so z grows as the avatar's tileY
                // falls below the center's.
                _lastPosition.z = (float) (
                                      LatLon.tileY(
                                          MapFeaturesController.Map.WorldCenter.latitude,
                                          zoom) -
                                      LatLon.tileY(CurrentLatLon.latitude, zoom)
                                  ) * sizeMeters;

                transform.position = _lastPosition;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Inverse of UpdateAvatarPosition at BaseZoom only: the offset in meters is divided by the
        /// base tile size and added to the center's tile coordinates.
        /// </summary>
        public bool UpdateAvatarLatLon()
        {
            if (!_lastPosition.Equals(transform.position))
            {
                var tileY = LatLon.tileY(MapFeaturesController.Map.WorldCenter.latitude, Tile.BaseZoom);

                var sizeMeters = (float) Tile.sizeMeters(tileY, Tile.BaseZoom);

                var longitude = LatLon.tileX(MapFeaturesController.Map.WorldCenter.longitude, Tile.BaseZoom) +
                                transform.position.x / (double) sizeMeters;

                var latitude = tileY - transform.position.z / (double) sizeMeters;

                // Both the cache and CurrentLatLon are written so the next UpdateAvatarPosition
                // sees no change and does not move the avatar back.
                _lastLatLon.latitude = CurrentLatLon.latitude = LatLon.latitudeOfTileY(latitude, Tile.BaseZoom);
                _lastLatLon.longitude = CurrentLatLon.longitude = LatLon.longitudeOfTileX(longitude, Tile.BaseZoom);
                _lastPosition = transform.position;

                return true;
            }

            return false;
        }

        protected void Update()
        {
            if (!GameContext.i.IsLocationServiceRunning())
            {
                return;
            }

            if (MapFeaturesController.IsMoveTowerMode())
            {
                return;
            }

            var changed = UpdateAvatarPosition();

            // Rebasing takes priority over the moved notification, because Rebase sends its own
            // notifications.
            if (System.Math.Abs(transform.position.x) > TooFarAway ||
                System.Math.Abs(transform.position.z) > TooFarAway)
            {
                Rebase();
            }
            else if (changed)
            {
                MapFeaturesController.Map.OnAvatarMoved(_lastPosition);
            }
            else
            {
                // Developer walk: holding both touches still for more than 3 seconds sets the
                // speed to floor(elapsed − 3); a 5.4-second hold gives 2. The phone vibrates on
                // each new value.
                if (Input.touchCount == 2 && GameContext.i.DevMode &&
                    GameContext.i.ClientSettings.IsDevTouchMoveMap())
                {
                    if (_fakeMoveSpeedT1 == 0 ||
                        (_fakeMoveSpeedPos1 - Input.touches[0].position).magnitude > 10 ||
                        (_fakeMoveSpeedPos2 - Input.touches[1].position).magnitude > 10)
                    {
                        _fakeMoveSpeedT1 = Time.time;
                        _fakeMoveSpeedPos1 = Input.touches[0].position;
                        _fakeMoveSpeedPos2 = Input.touches[1].position;
                    }
                    else if (Time.time - _fakeMoveSpeedT1 > 3)
                    {
                        var newMoveSpeed = (int) System.Math.Floor(Time.time - _fakeMoveSpeedT1 - 3);

                        if (_fakeMoveSpeed != newMoveSpeed)
                        {
                            _fakeMoveSpeed = newMoveSpeed;
                            Handheld.Vibrate();
                        }
                    }
                }

                // Both movement sources are limited to one update per second.
                if (Time.time - _lastPosUpdate > 1)
                {
                    if (GameContext.i.DevMode && GameContext.i.ClientSettings.IsDevTouchMoveMap())
                    {
                        if (_fakeMoveSpeed > 0)
                        {
                            // Steps 10 × speed units along the camera's forward direction,
                            // flattened onto the ground plane, then sends the resulting
                            // coordinates to the dev-mode service.
                            UpdatePos(transform.position +
                                      Camera.main.transform
                                          .TransformDirection(new Vector3(0, 0, 10 * _fakeMoveSpeed))
                                          .ToXZ2()
                                          .ToXZ());

                            var latLon = GetCurrentLatLon();

                            GameContext.i.userClient.devModeService.ChangePosition(latLon.latitude, latLon.longitude);
                        }
                    }
                    else if (Input.location.isEnabledByUser)
                    {
                        // The avatar moves only when the location fix differs from CurrentLatLon
                        // by more than 1, which ignores tiny fixes.
                        if (LatLon.distanceBetween(
                                CurrentLatLon.latitude,
                                CurrentLatLon.longitude,
                                Input.location.lastData.latitude,
                                Input.location.lastData.longitude) > 1)
                        {
                            UpdatePos(MapFeaturesController.Map.MapPosition(
                                new LatLon(Input.location.lastData.latitude, Input.location.lastData.longitude), 0));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A zero vector counts as no new position, but the coordinates and the throttle timestamp
        /// are still refreshed.
        /// </summary>
        private void UpdatePos(Vector3 pos)
        {
            if (pos != Vector3.zero)
            {
                transform.position = pos;
                MapFeaturesController.Map.OnAvatarMoved(pos);
                MapFeaturesController.OnAvatarMoved(pos);
            }

            UpdateAvatarLatLon();
            _lastPosUpdate = Time.time;
        }

        /// <summary>
        /// Order matters: read coordinates from the transform, recenter the map on them, and force
        /// a recompute by setting the cached latitude to 90. Then place the avatar against the new
        /// center and notify both the map and the controller.
        /// </summary>
        private void Rebase()
        {
            UpdateAvatarLatLon();

            MapFeaturesController.Map.Rebase(CurrentLatLon.latitude, CurrentLatLon.longitude);
            _lastLatLon.latitude = 90;
            UpdateAvatarPosition();

            MapFeaturesController.Rebase();
            MapFeaturesController.Map.OnAvatarMoved(_lastPosition);
            MapFeaturesController.OnAvatarMoved(_lastPosition);
        }
    }

    /// <summary>
    /// Serializable with public fields, so Unity can show and edit it; ToLatLon returns a new
    /// LatLon built from the two fields.
    /// </summary>
    [System.Serializable]
    public struct MutableLatLon
    {
        public double latitude;
        public double longitude;

        public MutableLatLon(double lat, double lon)
        {
            latitude = lat;
            longitude = lon;
        }

        public LatLon ToLatLon()
        {
            return new LatLon(latitude, longitude);
        }
    }
}
