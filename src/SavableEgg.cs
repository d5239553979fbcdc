/*
 * Holds one decorated egg as plain properties so XmlSerializer can save and load it: its base
 * color, its brush strokes with their areas and colors, and its stickers.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace EasterBunneh
{
    [System.Serializable]
    public class SavableEgg
    {
        public List<BrushData> Brushing { get; set; }
        public List<Sticker> Stickers { get; set; }
        public Color EggColor { get; set; }
    }

    public class BrushData
    {
        public Rectangle BrushPosition { get; set; }
        public Color BrushColor { get; set; }
    }
}
