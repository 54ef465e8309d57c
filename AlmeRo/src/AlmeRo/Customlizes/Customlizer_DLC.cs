/*
 * Walks a directory tree depth-first and decodes each .png, .bmp, .jpg and .jpeg file. Each image
 * goes through ImagePatternAlgorithm.Replace with App.DLC_Images, and only .png results are
 * written back over the original file. ReplaceImages starts the walk at a fixed root, and
 * ReplaceImagesIn handles one directory's files before recursing into its subdirectories. A
 * failure on one file is traced and skipped, so the remaining images are still processed.
 */
namespace AlmeRo.Customlizes
{
    using System;
    using System.Linq;
    using Draverio.Common;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Media.Imaging;
    using Draverio.Common.Maths;

    /// <summary>
    /// For dlc, custormizing test.
    /// </summary>
    public class Customlizer_DLC
    {
        /// <summary>
        /// To replace image source files from a directory recursive.
        /// </summary>
        public void ReplaceImages()
        {
            // The root is fixed here; if it does not exist, ReplaceImagesIn returns at once and
            // nothing is changed.
            string dir = @"E:\devuser\calnorioii newnew\ExampleProject\AlmeRo\Draverio.View\test";
            this.ReplaceImagesIn(dir);
        }

        /// <summary>
        /// To replace image source files from a directory recursive.
        /// </summary>
        /// <param name="dir"></param>
        protected void ReplaceImagesIn(string dir)
        {
            if (!Directory.Exists(dir)) return;
            foreach (string file in Directory.GetFiles(dir))
            {
                try
                {
                    // The extension checks ignore case, so a name ending in .PNG matches as well
                    // as one ending in .png.
                    if (file.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase) ||
                        file.EndsWith(".bmp", StringComparison.CurrentCultureIgnoreCase) ||
                        file.EndsWith(".jpg", StringComparison.CurrentCultureIgnoreCase) ||
                        file.EndsWith(".jpeg", StringComparison.CurrentCultureIgnoreCase))
                    {
                        BitmapSource bmpsrc = null, bmpout = null;
                        using (FileStream fs = File.OpenRead(file))
                        {
                            // OnLoad caches all pixels while the stream is open, which lets the
                            // stream close here and the same file be recreated below.
                            // PreservePixelFormat keeps the stored pixel format, and only the
                            // first frame is used.
                            var decoder = BitmapDecoder.Create(fs, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                            bmpsrc = decoder.Frames[0];
                        }
                        if (bmpsrc != null)
                        {
                            var imgalgo = new ImagePatternAlgorithm();
                            // RGB_Fuse is static, so this value applies to every
                            // ImagePatternAlgorithm instance, not only imgalgo.
                            ImagePatternAlgorithm.RGB_Fuse = 32;
                            bmpout = imgalgo.Replace(
                                bmpsrc,
                                App.DLC_Images,
                                null);
                        }

                        // Images of the other accepted formats are decoded and processed in
                        // memory, but only a .png result is saved.
                        if (bmpout != null && file.EndsWith(".png", StringComparison.CurrentCultureIgnoreCase))
                        {
                            using (FileStream fs = File.Create(file))
                            {
                                var encoder = new PngBitmapEncoder() { Frames = { BitmapFrame.Create(bmpout) } };
                                encoder.Save(fs);
                            }
                            Trace.WriteLine(string.Format("Handled {0}", file));
                        }
                    }
                }
                catch (Exception exce)
                {
                    Trace.WriteLine(exce.Message);
                }
            }
            // Recursion runs after the current directory's files, giving a depth-first order.
            foreach (string subdir in Directory.GetDirectories(dir))
            {
                if (subdir.EndsWith(".") || subdir.EndsWith(".."))
                    continue;
                this.ReplaceImagesIn(subdir);
            }
        }
    }
}
