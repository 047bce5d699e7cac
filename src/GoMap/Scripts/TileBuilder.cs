using System.Collections.Generic;
using DALRITRO.Main;
using game.util;
using UnityEngine;
using Util;
using Tile = net.dalnotro.ssg.game.go.Tile;

namespace GoMap.Scripts
{
    /// <summary>
    /// Loads one map tile and builds its meshes under tileObj, one child object per layer. The
    /// tile object and this loader share the name nameFormat gives, which GoMap.Rebase parses.
    /// </summary>
    public class TileBuilder : MonoBehaviour
    {
        public static readonly string nameFormat = "{0}-{1}-{2}";

        private static readonly string urlFormat = "{0}/{1}/{2}";

        public Tile tile;

        public GameObject tileObj;

        private GoMap _map;

        public static string FormatTile(string format, Tile tile)
        {
            return string.Format(format, tile.zoom, tile.x, tile.y);
        }

        public void Init(GoMap map, Tile tile, bool initialLoad, GameObject tileObj)
        {
            _map = map;
            this.tile = tile;
            this.tileObj = tileObj;
            string url = GameContext.i.MapServerHost + FormatTile(urlFormat, tile);
            StartCoroutine(GoMapLoader.Load(map, tile, url, FormatTile(nameFormat, tile) + ".mvt", OnDataOrError));
        }

        private void OnDataOrError(List<TileFormat.GoLayer> layers, string error)
        {
            if (error != null)
            {
                Log.Error(error);
                return;
            }
            // Meshes are in unit tile space; the tile object's scale is the tile's edge in metres.
            float tileSize = tileObj.transform.localScale.x;
            foreach (TileFormat.GoLayer layer in layers)
            {
                GameObject layerObj = new GameObject(layer.Name)
                {
                    isStatic = true
                };
                tileObj.AddChild(layerObj, false);
                bool buildings = layer.Name == GoLayerConfig.GOLayerType.buildings.ToString();
                foreach (TileFormat.GoFeature feature in layer.Features)
                {
                    GoMapLoader.MeshGoFeature meshFeature = feature as GoMapLoader.MeshGoFeature;
                    if (meshFeature == null)
                        continue;
                    // A building that crosses tile edges comes in every tile it touches; only the
                    // first one loaded owns its object.
                    if (buildings && _map.IsDuplicate(feature.Id))
                    {
                        _map.RegisterBuilding(feature.Id, tile, layerObj, null);
                        continue;
                    }
                    GameObject featureObj = meshFeature.Mesh != null ? meshFeature.Mesh.CreateObject(tileSize) : null;
                    if (meshFeature.SecondaryMesh != null)
                    {
                        GameObject secondaryObj = meshFeature.SecondaryMesh.CreateObject(tileSize);
                        if (featureObj == null)
                            featureObj = secondaryObj;
                        else
                            featureObj.AddChild(secondaryObj, false);
                    }
                    if (featureObj == null)
                        continue;
                    layerObj.AddChild(featureObj, false);
                    if (buildings)
                        _map.RegisterBuilding(feature.Id, tile, layerObj, featureObj);
                }
            }
        }
    }
}
