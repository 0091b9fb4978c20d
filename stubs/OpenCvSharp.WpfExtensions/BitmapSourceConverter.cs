// Stand-in for OpenCvSharp4.WpfExtensions (not served by the registry): only the one member that
// the program calls, written from its caller.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OpenCvSharp.WpfExtensions
{
    /// <summary>
    /// Turns an OpenCV image into a WPF bitmap.
    /// </summary>
    public static class BitmapSourceConverter
    {
        /// <summary>
        /// Copies the pixels of an 8-bit Mat with 1, 3 or 4 channels into a frozen BitmapSource
        /// (Gray8, Bgr24 or Bgra32).
        /// </summary>
        public static BitmapSource ToBitmapSource(Mat src)
        {
            if (src.Depth() != MatType.CV_8U)
                throw new ArgumentException("Only 8-bit images are supported", nameof(src));

            PixelFormat format;
            switch (src.Channels())
            {
                case 1:
                    format = PixelFormats.Gray8;
                    break;
                case 3:
                    format = PixelFormats.Bgr24;
                    break;
                case 4:
                    format = PixelFormats.Bgra32;
                    break;
                default:
                    throw new ArgumentException("Only 1, 3 or 4 channels are supported", nameof(src));
            }

            int stride = (int)src.Step();
            var bitmap = BitmapSource.Create(src.Width, src.Height, 96, 96, format, null, src.Data, stride * src.Height, stride);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
