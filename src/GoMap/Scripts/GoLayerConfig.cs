/*
 * Per-layer configuration with a layer type, a default rendering set and an array of kind-specific
 * sets. FindRenderingOptions parses a feature's kind and returns the first entry whose kind
 * matches, falling back to the default.
 */
using System;
using UnityEngine;

namespace GoMap.Scripts
{
    [Serializable]
    public class GoLayerConfig
    {
        public enum GOLayerType
        {
            buildings,
            landuse,
            water,
            roads,
        }

        public GOLayerType layerType;
        
        public GORenderingOptions defaultRendering;
        public GORenderingOptions[] renderingOptions;
        /// <summary>
        /// Derived from layerType; assigning it sets the layerType of that name.
        /// </summary>
        public string name 
        {
            get { return layerType.ToString(); }
            set { layerType = (GOLayerType) Enum.Parse(typeof(GOLayerType), value); }
        }
        
        /// <summary>
        /// This is a linear scan, so with duplicate kinds the earlier entry wins. A feature whose
        /// kind parses to unknown still matches an entry of kind unknown before falling back.
        /// </summary>
        public GORenderingOptions FindRenderingOptions(TileFormat.GoFeature feature)
        {
            var kind = KindUtil.ParseKind(feature);
            foreach (var goRenderingOptions in renderingOptions)
            {
                if (goRenderingOptions.kind == kind)
                {
                    return goRenderingOptions;
                }
            }
            //unknown
            return defaultRendering;
        }
    }
}
