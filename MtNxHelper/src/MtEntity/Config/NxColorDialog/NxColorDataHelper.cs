using System.Drawing;

namespace MtEntity.Config.NxColorDialog
{
    /// <summary>
    /// One entry of the NX colour palette.
    /// </summary>
    public class NxColorData
    {
        /// <summary>
        /// Colour number, 1 to 216.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The colour as RGB.
        /// </summary>
        public Color NxColor { get; set; }
    }

    /// <summary>
    /// Looks up the 216 palette colours by number. The palette is the 6 x 6 x 6 colour cube: each
    /// of red, green and blue takes one of the levels 0, 51, 102, 153, 204 and 255, with blue
    /// changing fastest, so colour 1 is black and colour 216 is white.
    /// </summary>
    public static class NxColorDataHelper
    {
        /// <summary>
        /// Returns the colour with the given number; numbers outside 1 to 216 give black.
        /// </summary>
        public static NxColorData GetColorByid(int id)
        {
            int index = id >= 1 && id <= 216 ? id - 1 : 0;
            int red = index / 36 * 51;
            int green = index / 6 % 6 * 51;
            int blue = index % 6 * 51;
            return new NxColorData { Id = id, NxColor = Color.FromArgb(red, green, blue) };
        }
    }
}
