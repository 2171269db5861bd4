/*
 * Reads the work part's stored preview image from NX as a width, a height and one int per pixel,
 * then copies those ints unchanged into a 32-bit ARGB Bitmap that the caller owns.
 */
using NXOpen;
using System;

namespace MtNxHelper.Utils
{
    public class PreviewImage
    {
        /// <summary>
        /// TC-搜尋影像，靠這個
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Image GetPreviewImage()
        {
            


            int width, height;
            int[] data;
            NXOpen.Session.GetSession().Parts.Work.GetPreviewImage(out width, out height, out data);
            var image = ConvertToImage(width, height,data);
            return image;
        }

        private static System.Drawing.Image ConvertToImage(int width,int height , int[] pixels)
        {
            // At least width*height ints are required; extra ints are ignored, and a null or
            // shorter array throws ArgumentException.
            if (pixels == null || pixels.Length < width * height)
            {
                throw new ArgumentException("像素数据不足", "pixels");
            }

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(
                new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb
            );

            try
            {
                System.IntPtr ptr = bmpData.Scan0;
                // One block copy of width*height ints from Scan0 works because a 32bpp row is
                // always width*4 bytes with no padding; each int is written as-is, so on
                // little-endian machines an 0xAARRGGBB value lands in GDI+'s BGRA byte order.
                System.Runtime.InteropServices.Marshal.Copy(pixels, 0, ptr, width * height);
            }
            finally
            {
                bitmap.UnlockBits(bmpData);
            }

            return bitmap;
        }
    }
}
