/*
 * Converts images between WPF bitmaps, GDI+ bitmaps, image files and screen pixels, and also
 * resizes images, makes grayscale copies and turns one colour transparent. WPF-to-GDI+ conversion
 * copies raw pixels through an unmanaged buffer in ToBitmap or re-encodes through an in-memory PNG
 * in ColorConvert. GDI+-to-WPF conversion goes through a GDI bitmap handle in ToImageSource.
 * Screen capture runs CaptureControl to CaptureRect to ToImageSource, and the file version of
 * ToGray decodes a copy, converts it with the Bitmap overload and writes PNG. The methods are
 * static and share no state; the file and capture methods return null or false on failure, while
 * the in-memory conversions let exceptions propagate.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace ControlLibrary
{
    public class ImageConv
    {

        public static BitmapImage FileToBitmapImage(string filePath)
        {
            BitmapImage img = null;
            try
            {
                using (FileStream fs = File.OpenRead(filePath))
                {
                    img = new BitmapImage();
                    img.BeginInit();
                    img.StreamSource = fs;
                    // OnLoad decodes all pixels during EndInit, so the image stays usable after
                    // the using block disposes the stream it was read from.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.EndInit();
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing file or undecodable data, is reported as a null
                // image rather than an exception.
                img = null;
            }
            return img;
        }

        public static bool BitmapSourceToFile(string filePath, BitmapSource bmpSrc)
        {
            if (bmpSrc == null) return false;
            try
            {
                // The encoder is picked from the lowercased extension. Only the five cases below
                // match, so ".jpeg" or ".tiff" reach the default case, no file is written, and the
                // method returns false.
                string extension = Path.GetExtension(filePath).ToLower();
                BitmapEncoder encoder = null;
                switch (extension)
                {
                    case ".bmp":
                        encoder = new BmpBitmapEncoder();
                        break;
                    case ".gif":
                        encoder = new GifBitmapEncoder();
                        break;
                    case ".jpg":
                        encoder = new JpegBitmapEncoder();
                        break;
                    case ".png":
                        encoder = new PngBitmapEncoder();
                        break;
                    case ".tif":
                        encoder = new TiffBitmapEncoder();
                        break;
                    default:
                        break;
                }
                if (encoder != null)
                {
                    encoder.Frames.Add(BitmapFrame.Create(bmpSrc));
                    // FileMode.Create replaces an existing file. The encoder runs only after the
                    // frame is added, so an error in BitmapFrame.Create leaves any existing file
                    // untouched.
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        encoder.Save(fs);
                    }
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static BitmapSource CaptureControl(Control crtl)
        {
            // Both corners are taken in screen pixels, so the capture covers the control at any
            // scaling.
            var pos = crtl.PointToScreen(new System.Windows.Point(0, 0));
            var end = crtl.PointToScreen(new System.Windows.Point(crtl.ActualWidth, crtl.ActualHeight));
            // Rect built from two points spans between them whichever corner is smaller, so the
            // capture size is end minus pos in screen pixels.
            return ImageConv.CaptureRect(new Rect(pos, end));
        }

        public static BitmapSource CaptureRect(Rect rect)
        {
            try
            {
                // Position and size are truncated to whole pixels. A zero width or height makes
                // the Bitmap constructor throw, which the catch turns into null.
                using (Bitmap memoryImage = new Bitmap((int)rect.Width, (int)rect.Height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics memoryGraphics = System.Drawing.Graphics.FromImage(memoryImage))
                    {
                        // Copies the screen area whose top-left corner is (rect.X, rect.Y) into
                        // the bitmap, starting at the bitmap's own origin.
                        memoryGraphics.CopyFromScreen((int)rect.X, (int)rect.Y, 0, 0, memoryImage.Size);
                        // ToImageSource deletes the GDI handle that GetHbitmap creates.
                        return (BitmapSource)ToImageSource(memoryImage);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        public static Bitmap ToBitmap(BitmapSource bitmapSource, PixelFormat pixelFormat)
        {
            int width = bitmapSource.PixelWidth;
            int height = bitmapSource.PixelHeight;
            // Rows are padded to a multiple of four bytes, as the Bitmap constructor needs: a 101px
            // Bgr24 source gives stride 101*3 = 303, rounded up to 304.
            int stride = (width * bitmapSource.Format.BitsPerPixel + 31) / 32 * 4;
            IntPtr ptr = IntPtr.Zero;
            try
            {
                // Unmanaged buffer of height*stride bytes; the finally frees it even if copying or
                // wrapping throws.
                ptr = Marshal.AllocCoTaskMem(height * stride);
                bitmapSource.CopyPixels(new Int32Rect(0, 0, width, height), ptr, height * stride, stride);
                // The bytes are not converted. pixelFormat must have the same bits per pixel and
                // channel layout as bitmapSource.Format, or the stride and pixel layout no longer
                // match the data.
                using (var btm = new System.Drawing.Bitmap(width, height, stride, pixelFormat, ptr))
                {
                    // Clone the bitmap so that we can dispose it and
                    // release the unmanaged memory at ptr
                    return new System.Drawing.Bitmap(btm);
                }
            }
            finally
            {
                if (ptr != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(ptr);
            }
        }

        public static ImageSource ToImageSource(System.Drawing.Bitmap bmp)
        {
            // GetHbitmap makes a separate GDI bitmap. CreateBitmapSourceFromHBitmap copies its
            // pixels into a WPF bitmap, so the handle can be released in the finally once the copy
            // returns, or on error.
            IntPtr pBmp = bmp.GetHbitmap();
            try
            {

                return Imaging.CreateBitmapSourceFromHBitmap(pBmp, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                Win32API.DeleteObject(pBmp);
            }
        }

        public static Bitmap ResizeBitmap(Bitmap original, int width, int height, System.Drawing.Drawing2D.InterpolationMode interpolationMode)
        {
            Bitmap bmpResized;
            PixelFormat resizedFormat = original.PixelFormat;
            // Graphics.FromImage cannot draw on indexed formats, so an 8-bit indexed source is
            // drawn into a 24-bit image and converted back to indexed afterwards.
            if (original.PixelFormat == PixelFormat.Format8bppIndexed)
                resizedFormat = PixelFormat.Format24bppRgb;
            bmpResized = new Bitmap(width, height, resizedFormat);
            // Both rectangles are shifted by half a pixel, so source and target pixel centres line
            // up when GDI+ samples the scaled image.
            RectangleF destBounds = new RectangleF(-0.5f, -0.5f, width, height);
            RectangleF source = new RectangleF(-0.5f, -0.5f, original.Width, original.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(bmpResized))
            {
                // Clearing fills the whole target first. In a format without alpha, Transparent
                // clears to black.
                graphics.Clear(System.Drawing.Color.Transparent);
                graphics.InterpolationMode = interpolationMode;
                graphics.DrawImage(original, destBounds, source, GraphicsUnit.Pixel);
            }

            Bitmap newBitmap;
            if (original.PixelFormat == PixelFormat.Format8bppIndexed)
            {
                //preserve indexed format
                newBitmap = new Bitmap(bmpResized.Width, bmpResized.Height, PixelFormat.Format8bppIndexed);

                // Copy the color palette for the original to the newBitmap
                System.Drawing.Imaging.ColorPalette newPalette = newBitmap.Palette;
                // A shorter original palette fills only its own entries. Palette returns a new
                // copy on each read, so the original's entries are read once.
                var originalEntries = original.Palette.Entries;
                for (int i = 0; i < Math.Min(newPalette.Entries.Length, originalEntries.Length); i++)
                    newPalette.Entries[i] = originalEntries[i];
                newBitmap.Palette = newPalette;

                // Both bitmaps stay locked while their bytes are copied out, remapped and written
                // back.
                var srcData = bmpResized.LockBits(new Rectangle(0, 0, bmpResized.Width, bmpResized.Height), ImageLockMode.ReadWrite, bmpResized.PixelFormat);
                var dstData = newBitmap.LockBits(new Rectangle(0, 0, newBitmap.Width, newBitmap.Height), ImageLockMode.ReadWrite, newBitmap.PixelFormat);
                int srcStride = srcData.Stride;
                int dstStride = dstData.Stride;

                //würgaround for lack of pointer arithmetic operators
                IntPtr srcBits = srcData.Scan0;
                IntPtr dstBits = dstData.Scan0;

                //bitmaps are encoded in BGR24 
                byte[] srcBytes = new byte[srcData.Height * srcStride];
                // The buffers are exactly the locked area (height*stride), so each copy stays
                // inside the locked bitmap memory.
                byte[] dstBytes = new byte[dstData.Height * dstStride];

                //get the bitmap bytes into our buffer
                Marshal.Copy(srcBits, srcBytes, 0, srcBytes.Length);
                // The destination is read first, so its row padding bytes are written back
                // unchanged.
                Marshal.Copy(dstBits, dstBytes, 0, dstBytes.Length);

                //process
                for (int y = 0; y < srcData.Height; y++)
                    for (int x = 0; x < srcData.Width; x++)
                        dstBytes[x + (y * dstStride)] = srcBytes[(x * 3) + (y * srcStride)];

                //copy bytes back into the bitmap
                Marshal.Copy(dstBytes, 0, dstBits, dstBytes.Length);

                //unlock and return
                newBitmap.UnlockBits(dstData);
                bmpResized.UnlockBits(srcData);
                // The 24-bit intermediate is disposed only here. On the other branch it is the
                // bitmap returned, and the caller owns it.
                bmpResized.Dispose();
            }
            else
                 newBitmap = bmpResized;


            return newBitmap;
        }

        public static bool ToGray(string srcFile, string dstFile)
        {
            Bitmap bmp = null;
            try
            {
                // A GDI+ Bitmap created from a stream needs that stream open for later pixel
                // access, so bmp is a copy decoded while the stream is open.
                using (var fsIN = new FileStream(srcFile, FileMode.Open, FileAccess.Read))
                using (var src = new Bitmap(fsIN))
                    bmp = new Bitmap(src);
                if (bmp == null)
                    return false;

                Bitmap btm = ImageConv.ToGray(bmp);
                if (btm != null)
                {
                    // The output is always written as PNG, whatever extension dstFile has.
                    btm.Save(dstFile, ImageFormat.Png);
                    btm.Dispose();
                    bmp.Dispose();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // On any failure the decoded copy is released before false is returned.
            bmp?.Dispose();
            return false;
        }

        /// <summary>
        /// Builds a new 8-bit indexed image whose palette maps each index to that gray level, and
        /// returns it without changing the input's pixels. Each source pixel is read as blue, green
        /// and red in its first three bytes, so the input needs at least three bytes per pixel, as
        /// 24- and 32-bit formats have. The input is locked and unlocked within the call.
        /// </summary>
        public static Bitmap ToGray(Bitmap bmp)
        {
            int width = bmp.Width;
            int height = bmp.Height;

            var retbmp = new Bitmap(width, height, PixelFormat.Format8bppIndexed);

            // (2)任意の座標[x, y]の色を取得, ピクセルフォーマットを変更
            var bmpData = retbmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, retbmp.PixelFormat);
            // Math.Abs keeps the row size positive for bottom-up bitmaps, whose stride is
            // negative.
            int bytesBmp8 = Math.Abs(bmpData.Stride);
            var rgbValues8 = new byte[bytesBmp8 * bmpData.Height];
            // The 8-bit buffer starts with the bitmap's current bytes, so row padding is preserved
            // when it is copied back.
            Marshal.Copy(bmpData.Scan0, rgbValues8, 0, bytesBmp8 * bmpData.Height);

            var bmpImage = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, bmp.PixelFormat);
            int bytesBmpImage = Math.Abs(bmpImage.Stride);
            int bytesPerPixel = System.Drawing.Image.GetPixelFormatSize(bmp.PixelFormat) / 8;
            var rgbValuesOrigin = new byte[bytesBmpImage * bmpImage.Height + 2];
            Marshal.Copy(bmpImage.Scan0, rgbValuesOrigin, 0, bytesBmpImage * bmpImage.Height);

            for (int y = 0; y < height; y++)
            {
                int idxBitmap = bytesBmpImage * y;
                int idxGray = bytesBmp8 * y;
                for (int x = 0; x < width; x++)
                {
                    // (3)グレースケール変換
                    double b = rgbValuesOrigin[idxBitmap + x * bytesPerPixel] * 0.114;
                    b += rgbValuesOrigin[idxBitmap + x * bytesPerPixel + 1] * 0.587;
                    b += rgbValuesOrigin[idxBitmap + x * bytesPerPixel + 2] * 0.299;
                    // The weights add up to 1.0, so the largest result is 255 and the cast never
                    // overflows. The cast truncates: pure green (0, 255, 0) gives 149.685, stored
                    // as 149.
                    rgbValues8[idxGray + x] = (byte)(b);
                }
            }
            Marshal.Copy(rgbValues8, 0, bmpData.Scan0, bytesBmp8 * bmpData.Height);
            bmp.UnlockBits(bmpImage);
            retbmp.UnlockBits(bmpData);

            // インデックスカラーの設定
            var entry = retbmp.Palette;
            // Entries 0 to 255 are set, so every computed gray value has its own entry.
            for (int i = 0; i < 256; i++)
            {
                entry.Entries[i] = System.Drawing.Color.FromArgb(i, i, i);
            }
            retbmp.Palette = entry;

            return retbmp;
        }

        public static BitmapImage ColorConvert(BitmapImage img, System.Windows.Media.Color col)
        {

            // Only red, green and blue are used, so col's alpha takes no part in matching.
            var transparentColor = System.Drawing.Color.FromArgb(col.R, col.G, col.B);

            using var ms = new MemoryStream();
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(img));
            // The WPF image is encoded as PNG so that GDI+ can decode it from the same stream.
            encoder.Save(ms);

            using var btm = new System.Drawing.Bitmap(ms);
            // Every pixel whose colour equals transparentColor becomes fully transparent.
            btm.MakeTransparent(transparentColor);

            using var cms = new MemoryStream();
            btm.Save(cms, ImageFormat.Png);
            // Save leaves the position at the end, and the decoder reads from the current
            // position, so the stream is rewound first.
            cms.Position = 0;

            var ret = new BitmapImage();
            ret.BeginInit();
            ret.StreamSource = cms;
            ret.CacheOption = BitmapCacheOption.OnLoad;
            ret.EndInit();
            // OnLoad has already decoded the pixels, so disposing cms at method exit is harmless.
            // Freezing makes the result read-only and usable from other threads.
            ret.Freeze();
            return ret;

        }

    }
}
