/*
 * Keeps a tiled map of the area around a geographic center in Unity space. For each tile within
 * visibility range it creates a positioned, scaled GameObject and a TileBuilder loader, and when
 * the avatar moves it destroys tiles beyond 1.5 times that range and creates the missing ones.
 * WorldCenter is the lat/lon at the world origin: MapPosition and LatLonPosition convert between
 * the two, and Rebase moves that origin by repositioning the existing tile objects. Buildings
 * spanning several tiles are recorded once per tile in a hash set keyed by feature id. When one of
 * those tiles is removed, its feature object can be handed to another tile still holding the
 * building.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Main;
using game.util;
using net.dalnotro.ssg.game.go;
using net.dalnotro.ssg.game.util;
using static net.dalnotro.ssg.game.util.Grids;
using DALRITRO.Controller;
using UnityEngine;
using Util;
using LatLon = net.dalnotro.ssg.game.go.LatLon;
using Math = System.Math;
using Tile = net.dalnotro.ssg.game.go.Tile;
using Vector3 = UnityEngine.Vector3;

/**
 * Game representation of the Geospacial world where the user interacts.
 */
namespace GoMap.Scripts
{
    [Serializable]
    public class GoMap : MonoBehaviour
    {
        /// <summary>
        /// Fallback range used when GameContext.i is null.
        /// </summary>
        public const int DefaultUserVisibilityRangeMeters = 1000;

        public GoLayerConfig[] Layers;
        
        /// <summary>
        /// Geographic point at world origin; Rebase changes it, and every position conversion here
        /// is relative to it.
        /// </summary>
        public MutableLatLon WorldCenter = new MutableLatLon(50.452686, 30.597583);
        /// <summary>
        /// One record per (feature id, tile) pair; all records of a feature share a hash bucket
        /// because the hash uses only the id.
        /// </summary>
        private readonly SimpleHashSet<MultiTileBuilding> _buildings = new SimpleHashSet<MultiTileBuilding>(MultiTileBuildingHashProvider.BaseHashcode, 256);

        /// <summary>
        /// Compares the layer's Name exactly against each config's enum name and returns the first
        /// match in Layers order. Returns null when none matches, so callers must handle null.
        /// </summary>
        public GoLayerConfig FindLayerConfig(TileFormat.GoLayer layer)
        {
            foreach (var configLayer in Layers)
            {
                if (configLayer.name.Equals(layer.Name))
                {
                    return configLayer;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Initial load: every tile within visibility range of WorldCenter is created with
        /// initialLoad true.
        /// </summary>
        private void Start()
        {
            CreateObjects(LatLon.tilesInRangeMeters(WorldCenter.latitude, WorldCenter.longitude, GetVisibilityRangeMeters()), true);
        }

        /// <summary>
        /// Inverse of MapPosition. The zoom comes from the center's tile row at base zoom, and
        /// tileSize is the base tile size in meters times 2^(BaseZoom - zoom). World x adds to tile
        /// X, while world z subtracts from tile Y because tile rows grow southward.
        /// </summary>
        public LatLon LatLonPosition(Vector3 position)
        {
            double centerTileY = LatLon.tileY(WorldCenter.latitude, Tile.BaseZoom);
            int zoom = Tile.calcZoomNoDie((int) Math.Floor(centerTileY));
            float tileSize = (float) (Tile.sizeMeters(centerTileY, Tile.BaseZoom) * (1 << (Tile.BaseZoom - zoom)));
            
            double tileX = LatLon.tileX(WorldCenter.longitude, zoom) + position.x / tileSize;
            double tileY = LatLon.tileY(WorldCenter.latitude, zoom) - position.z / tileSize;
            return new LatLon(LatLon.latitudeOfTileY(tileY, zoom), LatLon.longitudeOfTileX(tileX, zoom));
        }
        
        /// <summary>
        /// Tiles are required within the visibility range but only dropped beyond 1.5 times it, so
        /// small moves back and forth don't reload edge tiles. initialLoad stays true only if no
        /// existing loader survives, for example after a jump far from every loaded tile.
        /// </summary>
        public void OnAvatarMoved(Vector3 position)
        {
            var latLon = LatLonPosition(position);
            int visibilityRangeMeters = GetVisibilityRangeMeters();
            var mustHave = latLon.tilesInRangeMeters(visibilityRangeMeters);
            var keepHave = latLon.tilesInRangeMeters(visibilityRangeMeters * 1.5);

            var initialLoad = true;
            foreach (var tileLoader in MapFeaturesController.i.tilesLoadres.GetComponentsInChildren<TileBuilder>())
            {
                if (!keepHave.Contains(tileLoader.tile))
                {
                    // Runs before the tile is destroyed, so a building shared with another tile
                    // can be moved onto that tile first.
                    ManageDuplicatesOnTileRemoval(tileLoader.tile);
                    
                    // Meshes set through sharedMesh are separate assets and are not freed with
                    // their GameObject, so they are destroyed explicitly.
                    foreach (var meshFilter in tileLoader.tileObj.GetComponentsInChildren<MeshFilter>())
                    {
                        if (meshFilter.sharedMesh != null)
                        {
                            Destroy(meshFilter.sharedMesh);
                        }
                    }

                    // The tile content object and its loader live under different parents, so both
                    // are destroyed.
                    Destroy(tileLoader.tileObj);
                    Destroy(tileLoader.gameObject);
                    continue;
                }

                initialLoad = false;
                // Surviving tiles are taken out of mustHave, so only missing tiles get created.
                mustHave.Remove(tileLoader.tile);
            }

            if (mustHave.Count > 0)
            {
                CreateObjects(mustHave, initialLoad);
            }
        }

        /// <summary>
        /// Each tile gets two objects with the same name: tileObj under the map, which Rebase later
        /// tries to parse back into a Tile, and a TileBuilder loader under
        /// MapFeaturesController.i.tilesLoadres.
        /// </summary>
        private void CreateObjects(HashSet<Tile> mustHave, bool initialLoad)
        {
            Log.Info("GoMapLoader: have to load {0} tiles", mustHave.Count);
            double centerTileX = LatLon.tileX(WorldCenter.longitude, Tile.BaseZoom);
            double centerTileY = LatLon.tileY(WorldCenter.latitude, Tile.BaseZoom);
            double tileSizeBase = Tile.sizeMeters(centerTileY, Tile.BaseZoom);
            
            foreach (var tile in mustHave)
            {
                var tileName = TileBuilder.FormatTile(TileBuilder.nameFormat, tile);

                var tileObj = new GameObject(tileName)
                {
                    isStatic = true
                };
                tileObj.transform.position = TilePosition(tile, centerTileX, centerTileY, tileSizeBase);
                // Scale is the tile's edge in meters, the base tile size times 2^(BaseZoom -
                // zoom). A tile two levels above base is 4 base tiles wide, so one local unit
                // spans the whole tile.
                tileObj.transform.localScale = Vector3.one * ((float) (tileSizeBase * (1 << Tile.BaseZoom - tile.zoom)));
                gameObject.AddChild(tileObj, false);

                var loaderObj = new GameObject(tileName)
                {
                    isStatic = true
                };
                var loader = loaderObj.AddComponent<TileBuilder>();
                loader.Init(this, tile, initialLoad, tileObj);

                MapFeaturesController.i.tilesLoadres.AddChild(loaderObj, false);
            }
        }

        /// <summary>
        /// Frees the meshes of all remaining tiles, for the same reason as in OnAvatarMoved.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var meshFilter in GetComponentsInChildren<MeshFilter>())
            {
                if (meshFilter.sharedMesh != null)
                {
                    Destroy(meshFilter.sharedMesh);
                }
            }
        }

        /// <summary>
        /// Moves the origin without recreating tiles. Each direct child whose name splits on '-'
        /// into exactly three parts is parsed into a Tile, then repositioned and rescaled against
        /// the new center. Other children are left untouched, and int.Parse throws if a part is not
        /// a number. WorldCenter is set last, so later MapPosition and LatLonPosition calls use the
        /// new origin.
        /// </summary>
        public void Rebase(double lat, double lon)
        {
            double tileY = LatLon.tileY(lat, Tile.BaseZoom);
            double tileX = LatLon.tileX(lon, Tile.BaseZoom);
            double tileSize = Tile.sizeMeters(tileY, Tile.BaseZoom);
            
            foreach (Transform child in transform)
            {
                Tile t = null;
                if (!string.IsNullOrEmpty(child.name))
                {
                    var split = child.name.Split('-');
                    if (split.Length == 3)
                    {
                        t = new Tile(int.Parse(split[0]), int.Parse(split[1]), int.Parse(split[2]));
                    }
                }

                if (t != null)
                {
                    child.localPosition = TilePosition(t, tileX, tileY, tileSize);
                    child.localScale = Vector3.one * ((float) (tileSize * (1 << Tile.BaseZoom - t.zoom)));
                }
            }

            WorldCenter.latitude = lat;
            WorldCenter.longitude = lon;
        }

        public Vector3 MapPosition(LatLon pos, float y)
        {
            //im zoom of center tile
            var centerTileY = LatLon.tileY(WorldCenter.latitude, Tile.BaseZoom);
            var zoom = Tile.calcZoomNoDie((int) Math.Floor(centerTileY));

            //size of zoom tile
            float tileSize = (float) (Tile.sizeMeters(centerTileY, Tile.BaseZoom) * (1 << (Tile.BaseZoom - zoom)));

            // Tile-coordinate offsets from WorldCenter at the center's zoom, multiplied by that
            // zoom's tile size in meters, with north as +z. One tile size, taken at the center
            // row, is used for the whole map.
            return new Vector3(
                (float) (pos.tileX(zoom) - LatLon.tileX(WorldCenter.longitude, zoom)) * tileSize,
                y,
                (float) (LatLon.tileY(WorldCenter.latitude, zoom) - pos.tileY(zoom)) * tileSize
            );
        }

        /// <summary>
        /// Returns the tile's south-west corner relative to the base point, working at base zoom by
        /// shifting the tile indices up. The z term subtracts the tile's span 2^(BaseZoom - zoom)
        /// because, with rows growing south, the corner lies on the row after the tile's last one.
        /// </summary>
        private static Vector3 TilePosition(Tile t, double baseX16, double baseY16, double tileSize16)
        {
            int tileX16 = t.x << (Tile.BaseZoom - t.zoom);
            //considering universe looping 0-1x65536
            if (tileX16 < baseX16 && (baseX16 - tileX16) > (256 << 7))
            {
                // A tile more than half the world width (32768 base tiles) west of the base is
                // shifted one full width (65536) east.
                tileX16 += 256 << 8;
            }
            else if (tileX16 > baseX16 && (tileX16 - baseX16) > (256 << 7))
            {
                // Mirror case: with base 10 and tile 65530, the gap 65520 exceeds 32768, so the
                // tile becomes -6 and lands 16 tiles west instead of 65520 east.
                tileX16 -= 256 << 8;
            }
            
            int tileY16 = t.y << (Tile.BaseZoom - t.zoom);            
            return new Vector3(
                (float) ((tileX16 - baseX16) * tileSize16),
                0, //0 vertically
                (float) ((baseY16 - tileY16 - (1 << (Tile.BaseZoom - t.zoom))) * tileSize16)
            );
        }

        /// <summary>
        /// Reports whether a record with this feature id exists on any tile. It uses the shared
        /// FinderVisitor, so Found holds the match afterwards.
        /// </summary>
        public bool IsDuplicate(long featureId)
        {
            FinderVisitor.Instance.ToFind = featureId;
            return _buildings.visitAllByHash(MultiTileBuilding.HashCode(featureId), FinderVisitor.Instance);
        }
        
        /// <summary>
        /// Adds one record per tile the feature appears on; records of the same feature differ by
        /// tile, which equality compares.
        /// </summary>
        public void RegisterBuilding(long featureId, Tile tileCoords, GameObject layerObject, GameObject featureObject)
        {
            _buildings.add(new MultiTileBuilding(featureId, tileCoords, layerObject)
            {
                FeatureObject = featureObject
            });
        }

        /// <summary>
        /// Returns the larger of the tower and user ranges, or the default when no GameContext
        /// exists yet.
        /// </summary>
        private int GetVisibilityRangeMeters()
        {
            if (GameContext.i != null)
            {
                return Math.Max(GameContext.i.TowerVisibilityRangeMeters, GameContext.i.UserVisibilityRangeMeters);
            }
            return DefaultUserVisibilityRangeMeters;
        }

        /// <summary>
        /// Adapts a lambda to EntityVisitor so removeAllIf can take an inline predicate.
        /// </summary>
        public class WrapedVisitor : EntityVisitor<MultiTileBuilding>
        {
            private readonly Func<MultiTileBuilding, bool> _func;
            
            public WrapedVisitor(Func<MultiTileBuilding, bool> func)
            {
                _func = func;
            }

            public bool visit(MultiTileBuilding entity)
            {
                return _func(entity);
            }
        }

        /// <summary>
        /// Drops every record on the removed tile, plus any whose layer object is already
        /// destroyed, since Unity's null check is true for destroyed objects. It then hands each
        /// dropped feature object to another record of the same id, if one remains.
        /// </summary>
        private void ManageDuplicatesOnTileRemoval(Tile tile)
        {
            var removed = new List<MultiTileBuilding>(); 
            _buildings.removeAllIf(new WrapedVisitor(v =>
            {
                if (tile.Equals(v.Tile) || v.LayerObject == null)
                {
                    //we need to place data from removed tile into appropriate existing duplicate
                    if (v.FeatureObject != null)
                    {
                        removed.Add(v);
                    }
                    return true;
                }
                return false;
            }));

            foreach (var multiTileBuilding in removed)
            {
                FinderVisitor.Instance.ToFind = multiTileBuilding.Id;
                // Looks in the same bucket as IsDuplicate, since GetHashCode uses only the id.
                if (_buildings.visitAllByHash(multiTileBuilding.GetHashCode(), FinderVisitor.Instance))
                {
                    // Found is a copy of the stored struct, so after FeatureObject is set the
                    // record must be passed back to update or the change is lost.
                    var existing = FinderVisitor.Instance.Found;
                    if (existing.FeatureObject != null)
                    {
                        // Enforces that at most one record per feature holds the feature object.
                        throw new Exception("Should never reach here!");
                    }
                    existing.FeatureObject = multiTileBuilding.FeatureObject;
                    // Reparents the object under the surviving tile's layer, so destroying the
                    // removed tile no longer takes it along.
                    existing.LayerObject.AddChild(multiTileBuilding.FeatureObject, true);
                    _buildings.update(existing, existing.GetHashCode());
                }
            }
        }

        /// <summary>
        /// Instance is one static object, so ToFind and Found are shared by every caller: set
        /// ToFind, run the visit and read Found before starting another search.
        /// </summary>
        public class FinderVisitor : EntityVisitor<MultiTileBuilding>
        {
            public static readonly FinderVisitor Instance = new FinderVisitor();
            
            public long ToFind;
            public MultiTileBuilding Found;
            
            public bool visit(MultiTileBuilding entity)
            {
                if (entity.Id == ToFind)
                {
                    Found = entity;
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Equals compares id and tile, but the hash uses only the id, so all of a feature's
        /// per-tile records fall in one bucket where FinderVisitor can find them by id.
        /// </summary>
        public struct MultiTileBuilding
        {
            public readonly long Id;
            public readonly Tile Tile;
            public readonly GameObject LayerObject;
            //for multi-tile building we just store gameobject from first tile we found it on
            public GameObject FeatureObject;

            public MultiTileBuilding(long id, Tile tile, GameObject layerObject)
            {
                Id = id;
                Tile = tile;
                LayerObject = layerObject;
                FeatureObject = null;
            }

            public override bool Equals(object obj)
            {
                if (!(obj is MultiTileBuilding))
                {
                    return false;
                }
                var p = (MultiTileBuilding) obj;
                return Id == p.Id && Tile.Equals(p.Tile);
            }

            public override int GetHashCode()
            {
                return HashCode(Id);
            }

            public static int HashCode(long id)
            {
                // XORs the high 32 bits of the id into the low 32 bits, then truncates:
                // 0x100000002 becomes 0x100000003, then 3.
                return (int) (id ^ (id >> 0x20));
            }
        }

        /// <summary>
        /// Gives SimpleHashSet the same id-only hash as GetHashCode.
        /// </summary>
        public class MultiTileBuildingHashProvider : HashProvider<MultiTileBuilding>
        {
            public static MultiTileBuildingHashProvider BaseHashcode = new MultiTileBuildingHashProvider();
            
            public int hash(MultiTileBuilding t)
            {
                return t.GetHashCode();
            }
        }
    }
}
