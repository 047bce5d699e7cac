/*
 * Serializable settings for drawing one kind of feature: materials, line and outline widths,
 * vertical offsets, wall height and a tag.
 */
using System;
using UnityEngine;

namespace GoMap.Scripts
{
    [Serializable]
    public class GORenderingOptions
    {
        public GOFeatureKind kind;
        public Material material;
        public Material outlineOrWallMaterial;
        public float lineWidth;
        public float outlineWidth;
        public float baseY;
        public float perLayerY = 0.08f;
        public float wallHeight;
        
        public string tag;
    }
}
