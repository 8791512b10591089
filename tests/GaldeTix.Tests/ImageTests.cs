/*
 * Checks BTUtil's image helpers against small PNG and icon files written to a new temp folder. The
 * SafeLoad methods are expected to cache by caller name and path. Repeated loads by one caller
 * return the same object, while another caller loading the same path gets its own. The SafeDispose
 * methods drop those entries, so the next load creates a new object. Other tests round-trip an
 * image through a byte array and load it from file, where a missing file gives null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using calravia.common.utils;
using Xunit;

namespace GaldeTix.Tests
{
    public class ImageTests
    {
        /// <summary>
        /// Saves a blank bitmap of the given size as PNG and returns the path. The in-memory bitmap
        /// is disposed right after saving, and the tests only use the file on disk.
        /// </summary>
        private static string WritePng(string folder, string name, int width, int height)
        {
            string path = Path.Combine(folder, name);
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void SafeLoadImageCachesPerCallerAndSafeDisposeImagesEmptiesOnlyThatCaller()
        {
            string path = WritePng(TestFolder.Create(), "a.png", 4, 3);

            Image first = BTUtil.SafeLoadImage("callerA", path);
            Image other = BTUtil.SafeLoadImage("callerB", path);
            // A repeated load by callerA returns the cached reference. callerB's load of the same
            // path is a separate object, so each caller has its own entry.
            Assert.Same(first, BTUtil.SafeLoadImage("callerA", path));
            Assert.NotSame(first, other);
            Assert.Equal(4, first.Width);

            // Disposing all of callerA's images must leave callerB's cached image in place, as the
            // next two asserts check.
            BTUtil.SafeDisposeImages("callerA");
            Assert.NotSame(first, BTUtil.SafeLoadImage("callerA", path));
            Assert.Same(other, BTUtil.SafeLoadImage("callerB", path));

            // SafeDisposeImage drops one path for one caller. The two calls after the assert clear
            // both callers, so no entries for these names remain after the test.
            BTUtil.SafeDisposeImage("callerB", path);
            Assert.NotSame(other, BTUtil.SafeLoadImage("callerB", path));
            BTUtil.SafeDisposeImages("callerA");
            BTUtil.SafeDisposeImages("callerB");
        }

        [Fact]
        public void ImagesSurviveBytesAndFileCopies()
        {
            string folder = TestFolder.Create();
            string path = WritePng(folder, "b.png", 5, 7);

            // The loaded image is encoded to PNG bytes and decoded again, and the 5x7 size must
            // survive the round trip.
            using (Image source = BTUtil.LoadImage(path))
            using (Image copy = BTUtil.ByteArrayToImg(BTUtil.ImageToByteArray(source, ImageFormat.Png)))
            {
                Assert.Equal(5, copy.Width);
                Assert.Equal(7, copy.Height);
            }
            using (Image fromFile = BTUtil.ImgFromFile(path))
            {
                Assert.Equal(5, fromFile.Width);
                Assert.Equal(7, fromFile.Height);
            }
            // A file that does not exist gives null from ImgFromFile rather than an exception.
            Assert.Null(BTUtil.ImgFromFile(Path.Combine(folder, "missing.png")));
        }

        [Fact]
        public void SafeLoadIconLoadsAnIconFile()
        {
            string path = Path.Combine(TestFolder.Create(), "a.ico");
            using (FileStream file = File.Create(path))
            {
                // Writes the stock application icon into a.ico, so SafeLoadIcon reads a real icon
                // file.
                SystemIcons.Application.Save(file);
            }

            Icon icon = BTUtil.SafeLoadIcon("iconCaller", path);
            Assert.Same(icon, BTUtil.SafeLoadIcon("iconCaller", path));
            Assert.True(icon.Width > 0);
            BTUtil.SafeDisposeImages("iconCaller");
        }
    }
}
