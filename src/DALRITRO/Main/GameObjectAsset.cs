/*
 * Wraps a Resources path and loads the asset lazily. The first implicit conversion to GameObject
 * or Texture2D calls Resources.Load and stores the result, and later conversions return the stored
 * object.
 */
using UnityEngine;

namespace DALRITRO.Main
{
    public class BaseAsset<T>
    {
        public readonly string path;
        internal T asset;

        internal BaseAsset(string path)
        {
            this.path = path;
        }
    }

    public class GameObjectAsset : BaseAsset<GameObject>
    {
        internal GameObjectAsset(string path) : base(path)
        {
        }

        public static implicit operator GameObject(GameObjectAsset asset)
        {
            // A null load result is not stored, so the next conversion tries to load again.
            return asset.asset ?? (asset.asset = Resources.Load<GameObject>(asset.path));
        }
    }

    public class Texture2DAsset : BaseAsset<Texture2D>
    {
        internal Texture2DAsset(string path) : base(path)
        {
        }

        public static implicit operator Texture2D(Texture2DAsset asset)
        {
            return asset.asset ?? (asset.asset = Resources.Load<Texture2D>(asset.path));
        }
    }
}
