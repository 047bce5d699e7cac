/*
 * Serializable sticker size choice; Small is value 0 and so the default.
 */
using System;
using UnityEngine;

namespace Daltara.Stickers
{
    [Serializable]
    public enum StickerSize
    {
        Small,
        Medium,
        Large
    }
}
