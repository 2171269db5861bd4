/*
 * Captures the NX graphics window to a temporary PNG file, fits it into a fixed-size white canvas
 * and keeps the result as a Bitmap, as PNG bytes and as a Base64 string. ModelingScreen and
 * DrawingScreen both run capture, then TrimImageWhite, then BmpToBytes on a clone, so PngBitmap
 * stays usable for Save until Destroy disposes it. TrimImageWhite picks a crop rectangle in one of
 * two ways: a fixed centered window shifted by OffsetH, or a scan for non-white content. Either
 * way it scales the crop into ImageWidth by ImageHeight. Static helpers turn images or image files
 * into PNG bytes or Base64.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace MtNxHelper.Utils
{
    /// <summary>
    /// 擷取NX畫面圖片
    /// </summary>
    public class NxScreenImage
    {
        int ImageWidth { get; set; }
        int ImageHeight { get; set; }
        /// <summary>
        /// Vertical pixel shift of the centered crop window; zero, the default from the
        /// three-argument constructor, selects the whitespace-scanning crop instead.
        /// </summary>
        int OffsetH { get; set; }
        NXOpen.View.Canned ViewCanned { get; set; }
        public Bitmap PngBitmap { get; set; }
        public byte[] ImageData { get; set; }
        public string Image64Data { get; set; }

        public NxScreenImage(int imageWidth, int imageHeight, NXOpen.View.Canned viewCanned)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            ViewCanned = viewCanned;
        }

        public NxScreenImage(int imageWidth, int imageHeight, int offsetH, NXOpen.View.Canned viewCanned)
        {
            ImageWidth = imageWidth;
            ImageHeight = imageHeight;
            OffsetH = offsetH;
            ViewCanned = viewCanned;
        }


        /// <summary>
        /// 擷取模型畫面
        /// </summary>
        public void ModelingScreen(string ViewName)
        {
            PngBitmap = CreateModelingImage(ViewName);

            // BmpToBytes disposes the bitmap it is given, so it receives a clone and PngBitmap
            // stays alive for Save and for callers.
            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            Image64Data = Convert.ToBase64String(ImageData);
        }

        /// <summary>
        /// 擷取圖紙畫面
        /// </summary>
        public void DrawingScreen()
        {
            PngBitmap = CreateDrawingImage();

            ImageData = BmpToBytes((Bitmap)PngBitmap.Clone());
            Image64Data = Convert.ToBase64String(ImageData);
        }


        public void Save(string filename)
        {
            // Works only after a capture and before Destroy; with PngBitmap null this call throws.
            PngBitmap.Save(filename);
        }

        public void Destroy()
        {
            if (PngBitmap != null)
            {
                PngBitmap.Dispose();
                PngBitmap = null;
            }
        }


        private Bitmap CreateModelingImage(string viewName)
        {
            UFSession ufs = UFSession.GetUFSession();
            var displayInfo = Session.GetSession().Parts.Work;

            // Triad visibility is saved so it can be put back after capture; the rendering style
            // and the replaced layout view are not restored.
            var oldTriadFlag = displayInfo.Preferences.ScreenVisualization.TriadVisibility;
            //暫存的檔案一定要支援png
            var tempPath = Path.GetTempPath();
            var imgPath = Path.Combine(tempPath, Guid.NewGuid().ToString() + ".png");

            Bitmap img = null;
            try
            {
                //切換渲染模式
                if (displayInfo.ModelingViews.WorkView.RenderingStyle !=
                    View.RenderingStyleType.ShadedWithEdges)
                {
                    displayInfo.ModelingViews.WorkView.RenderingStyle =
                        View.RenderingStyleType.ShadedWithEdges;
                }
                //創建圖檔前設置triadFlag為false，兩個api都需要圖檔的路徑為實體路徑，
                //不可只給檔名，否則會生成到no translate path
                displayInfo.Preferences.ScreenVisualization.TriadVisibility = false;
                NXOpen.Layout layout = displayInfo.Layouts.Current;
                // The view named by the caller replaces the work view in the current layout before
                // the image is taken, so the capture shows that view.
                NXOpen.ModelingView modelingView = displayInfo.ModelingViews.FindObject(viewName);
                layout.ReplaceView(displayInfo.ModelingViews.WorkView, modelingView, true);

                // CreateImage writes the graphics window to the full temp path on a white
                // background, and TrimImageWhite's crop relies on that white background.
                ufs.Disp.CreateImage(imgPath,
                    UFDisp.ImageFormat.Png,
                    UFDisp.BackgroundColor.White);

                //最後設置回來
                displayInfo.Preferences.ScreenVisualization.TriadVisibility = oldTriadFlag;
                img = new Bitmap(imgPath);

                // TrimImageWhite draws into a new Bitmap, so the finally block can dispose the
                // loaded file image even though it is read here.
                return TrimImageWhite(img);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
            }
        }

        private Bitmap CreateDrawingImage()
        {
            UFSession ufs = UFSession.GetUFSession();
            var displayInfo = Session.GetSession().Parts.Work;
            //重置為標準視圖後重產圖片
            displayInfo.Views.WorkView.SetScale(1.0);
            //暫存的檔案一定要支援png
            var tempPath = Path.GetTempPath();
            var imgPath = Path.Combine(tempPath, Guid.NewGuid().ToString() + ".png");

            Bitmap img = null;
            try
            {
                ufs.Disp.CreateImage(imgPath,
                    UFDisp.ImageFormat.Png,
                    UFDisp.BackgroundColor.White);
                img = new Bitmap(imgPath);
                return TrimImageWhite(img);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (img != null)
                {
                    img.Dispose();
                }
            }
        }

        /// <summary>
        /// 處理圖片的白邊
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        private Bitmap TrimImageWhite(Bitmap bitmap)
        {
            try
            {
                // A null input returns null, which ModelingScreen and DrawingScreen would then
                // pass on to Clone.
                if (bitmap == null)
                {
                    return null;
                }

                System.Drawing.Rectangle destRect, srcRect;
                if (OffsetH != 0)
                {
                    CalcOffsetHRectangle(out destRect, out srcRect, bitmap);
                }
                else
                {
                    CalcTrimRectangle(out destRect, out srcRect, bitmap);
                }

                // The canvas always has the requested size and is filled white, so any area
                // outside destRect stays white as margin bars.
                Bitmap dstImage = new Bitmap(ImageWidth, ImageHeight);
                //畫布
                Graphics g = Graphics.FromImage(dstImage);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.FillRectangle(Brushes.White, new System.Drawing.Rectangle(0, 0, ImageWidth, ImageHeight));
                //繪圖
                g.DrawImage(bitmap, destRect, srcRect, GraphicsUnit.Pixel);
                return dstImage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void CalcTrimRectangle(out System.Drawing.Rectangle destRect, out System.Drawing.Rectangle srcRect, Bitmap bitmap)
        {

            //分析XYZ的範圍
            int top = 5;
            // Defaults used when a scan finds nothing: left 5, right Width-5, bottom 5, top2
            // Height-5, which is the whole image minus a 5-pixel border.
            int left = top;
            int right = bitmap.Width - top;
            int bottom = top;
            int top2 = bitmap.Height - top;
            // Left edge: columns from x=5 in steps of 10, each sampled every 5 pixels down to 135
            // pixels above the bottom; the first column holding a non-white pixel sets left 10
            // pixels before it.
            for (int x = top; x <= bitmap.Width - 30; x += 10)
            {
                bool isWhite = false;
                for (int y = top; y <= bitmap.Height - top - 130; y += top)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (!IsWhite(pixel))
                    {
                        isWhite = true;
                        break;
                    }
                }
                if (isWhite)
                {
                    left = x - 10;
                    break;
                }
            }

            // Right edge: columns from Width-5 down to 140 in steps of 10, sampled over the full
            // height; the first column with content sets right 10 pixels past it.
            for (int x = bitmap.Width - top; x >= 140; x -= 10)
            {
                bool isWhite = false;
                for (int y = top; y <= bitmap.Height - top; y += top)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (!IsWhite(pixel))
                    {
                        isWhite = true;
                        break;
                    }
                }
                if (isWhite)
                {
                    right = x + 10;
                    break;
                }
            }


            // Rows from y=0 downward in steps of 10, sampled from x=5 to Width-20; because image y
            // grows downward, bottom ends up as the upper edge of the content, minus 10.
            for (int y = 0; y <= bitmap.Height - 130; y += 10)
            {
                bool isWhite = false;
                for (int x = top; x <= bitmap.Width - 20; x += top)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (!IsWhite(pixel))
                    {
                        isWhite = true;
                        break;
                    }
                }
                if (isWhite)
                {
                    bottom = y - 10;
                    break;
                }
            }


            // Rows from Height-5 upward to 140, sampled from x=135 on; the first row with content
            // sets top2, the lower edge in image coordinates, 10 pixels below it.
            for (int y = bitmap.Height - top; y >= 140; y -= 10)
            {
                bool isWhite = false;
                for (int x = 135; x <= bitmap.Width - 20; x += top)
                {
                    Color pixel = bitmap.GetPixel(x, y);
                    if (!IsWhite(pixel))
                    {
                        isWhite = true;
                        break;
                    }
                }
                if (isWhite)
                {
                    top2 = y + 10;
                    break;
                }
            }


            int xCut = 0;
            int yCut = 0;

            int wCut = right - left;
            int hCut = top2 - bottom;

            int ImgWidth;
            int ImgHeight;
            // The choice compares the crop's own width and height. For a 400x300 canvas and a
            // 600x300 crop: ImgWidth 400, ImgHeight 200, yCut 50. For a 200x400 crop: ImgWidth
            // 150, ImgHeight 300, xCut 125.
            if (wCut > hCut)
            {
                ImgWidth = ImageWidth;
                ImgHeight = (int)(((double)ImageWidth / (double)wCut) * hCut);
                yCut = (ImageHeight / 2) - (ImgHeight / 2);
            }
            else
            {
                ImgWidth = (int)(((double)ImageHeight / (double)hCut) * wCut);
                ImgHeight = ImageHeight;
                xCut = (ImageWidth / 2) - (ImgWidth / 2);
            }

            destRect = new System.Drawing.Rectangle(xCut, yCut, ImgWidth, ImgHeight);
            srcRect = new System.Drawing.Rectangle(left, bottom, wCut, hCut);
        }

        private void CalcOffsetHRectangle(out System.Drawing.Rectangle destRect, out System.Drawing.Rectangle srcRect, Bitmap bitmap)
        {
            // For a 1000x800 capture, a 400x300 canvas and OffsetH 50: left 300, right 700, bottom
            // 200, top 500, giving a 400x300 source that maps 1:1; a positive OffsetH moves the
            // window up.
            int left = (bitmap.Width - ImageWidth) / 2;
            int right = bitmap.Width - left;
            int bottom = (bitmap.Height - ImageHeight) / 2 - OffsetH;
            int top = (bitmap.Height / 2) + (ImageHeight / 2) - OffsetH;



            int xCut = 0;
            int yCut = 0;

            int wCut = right - left;
            int hCut = top - bottom;

            int ImgWidth;
            int ImgHeight;
            if (wCut > hCut)
            {
                ImgWidth = ImageWidth;
                ImgHeight = (int)(((double)ImageWidth / (double)wCut) * hCut);
                yCut = (ImageHeight / 2) - (ImgHeight / 2);
            }
            else
            {
                ImgWidth = (int)(((double)ImageHeight / (double)hCut) * wCut);
                ImgHeight = ImageHeight;
                xCut = (ImageWidth / 2) - (ImgWidth / 2);
            }

            destRect = new System.Drawing.Rectangle(xCut, yCut, ImgWidth, ImgHeight);
            srcRect = new System.Drawing.Rectangle(left, bottom, wCut, hCut);
        }

        private bool IsWhite(Color color)
        {
            // Only exact 255,255,255 counts as white and alpha is ignored, so antialiased
            // near-white pixels count as content in the trim scan.
            return (color.R == 255 && color.B == 255 && color.G == 255);
        }

        public static byte[] ImgToBytes(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] bytes = null;
                //原來的格式不支援png
                img.Save(ms, ImageFormat.Png);
                // ToArray returns only the written PNG bytes, without the unused part of the
                // internal buffer.
                bytes = ms.ToArray();
                // The image passed in is disposed after encoding, so callers must not use it
                // afterwards; BmpToBytes has the same rule.
                img.Dispose();
                return bytes;
            }

        }

        public static byte[] BmpToBytes(Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                byte[] bytes = null;
                //原來的格式不支援png
                bmp.Save(ms, ImageFormat.Png);
                bytes = ms.ToArray();
                bmp.Dispose();
                return bytes;
            }
        }

        /// <summary>
        /// 檢查圖檔並建置64String
        /// </summary>
        /// <param name="imgPath"></param>
        /// <returns></returns>
        public static string GetImageBaseString(string imgPath)
        {
            // A null or empty path, or a missing file, returns null without throwing.
            if (string.IsNullOrEmpty(imgPath) || !File.Exists(imgPath))
                return null;
            try
            {
                byte[] arrImg = ImgToBytes(Image.FromFile(imgPath));
                return Convert.ToBase64String(arrImg);

            }
            catch (Exception ex) { throw ex; }
            finally
            {
                // The source file is deleted whenever it exists, after success or failure, so this
                // method uses up the file it reads.
                if (File.Exists(imgPath))
                    File.Delete(imgPath);
            }

        }
    }
}
