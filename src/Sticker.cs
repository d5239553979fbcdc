/*
 * Holds a sticker's position and its Game1.StickerTex texture value, both settable.
 */
using Microsoft.Xna.Framework;

namespace EasterBunneh
{
    public class Sticker
    {
        public Vector2 StickerPos { get; set; }
        public Game1.StickerTex StickerTexture { get; set; }
    }
}
