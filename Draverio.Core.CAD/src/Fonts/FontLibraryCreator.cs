/*
 * Renders characters one at a time into a TextBlock and captures its window. It crops each glyph
 * to its dark pixels and writes the encoded bitmaps to a binary library file. CreateAsync opens
 * the file, writes a header and starts a 10 ms DispatcherTimer. Each Timer_Tick stores the
 * character shown by the previous tick, then asks GetChar for the next one and displays it. status
 * and charindex together select the current character. A run goes through lowercase letters,
 * uppercase letters, digits and, unless OnlyEn is set, CJK ideographs, and then finalizes the
 * file.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace Draverio.Core.CAD.Fonts
{
    public class FontLibraryCreator
    {
        private Typeface typeface;
        private double fontsize;
        private FrameworkElement background;
        private TextBlock text;
        private bool onlyen;
        private string filename;
        private FileStream stream;
        private BinaryWriter writer;
        private DispatcherTimer timer;
        private FontLibraryCreator.Status status;
        private int charindex;
        /// <summary>
        /// Count of glyph records written so far; it replaces the zero placeholder at the start of
        /// the file when the run ends.
        /// </summary>
        private int nwrote;
        private double dpix;
        private double dpiy;
        private IntPtr handle;
        private Win32DibCapture dibc;

        public FontLibraryCreator(Typeface _typeface, double _fontsize, FrameworkElement _background, TextBlock _text, string _filename)
        {
            this.typeface = _typeface;
            this.fontsize = _fontsize;
            this.background = _background;
            this.text = _text;
            this.filename = _filename;
        }

        public Typeface Typeface => this.typeface;

        public double FontSize => this.fontsize;

        public FrameworkElement Background => this.background;

        public TextBlock Text => this.text;

        public bool OnlyEn
        {
            get => this.onlyen;
            set => this.onlyen = value;
        }

        public string FileName => this.filename;

        public void CreateAsync()
        {
            // An open writer or stream means a run is still in progress, so a second call is
            // ignored. Both are reset to null only when a run finishes or opening fails.
            if (this.writer != null)
                return;
            if (this.stream != null)
                return;
            try
            {
                this.stream = File.Create(this.filename);
                this.writer = new BinaryWriter((Stream)this.stream);
            }
            catch (Exception ex)
            {
                // The error is shown, and anything partly opened is closed and cleared so that a
                // later call can try again.
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Warning);
                this.writer?.Close();
                this.stream?.Close();
                this.writer = (BinaryWriter)null;
                this.stream = (FileStream)null;
                return;
            }
            // Captures come from the whole window hosting Text, so Text must already be placed in
            // a window.
            this.handle = new WindowInteropHelper(Window.GetWindow((DependencyObject)this.Text)).Handle;
            this.dibc = new Win32DibCapture(this.handle);
            this.dpix = 96.0;
            this.dpiy = 96.0;
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                this.dpix = (double)graphics.DpiX;
                this.dpiy = (double)graphics.DpiY;
            }
            // A 4-byte placeholder that Timer_Tick later overwrites, at offset 0, with nwrote. It
            // is followed by the family name, style name, OpenType weight and stretch, and the
            // font size.
            this.writer.Write((int)0);
            this.writer.Write(this.typeface.FontFamily.ToString());
            this.writer.Write(this.typeface.Style.ToString());
            this.writer.Write(this.typeface.Weight.ToOpenTypeWeight());
            this.writer.Write(this.typeface.Stretch.ToOpenTypeStretch());
            this.writer.Write(this.fontsize);
            this.status = FontLibraryCreator.Status.Startup;
            this.charindex = 0;
            this.nwrote = 0;
            // Each tick handles one character, so a run takes 63 ticks (one startup tick plus 62
            // letters and digits), or 20965 with CJK ideographs: at least about 210 seconds.
            this.timer = new DispatcherTimer(DispatcherPriority.Normal);
            this.timer.Interval = TimeSpan.FromMilliseconds(10.0);
            this.timer.Tick += new EventHandler(this.Timer_Tick);
            this.timer.Start();
        }

        /// <summary>
        /// Returns null when charindex leaves the stage's range or the stage has no characters;
        /// Timer_Tick treats null as the end of that stage.
        /// </summary>
        private char? GetChar()
        {
            switch (this.status)
            {
                case FontLibraryCreator.Status.Digital:
                    if (this.charindex < 0)
                        return new char?();
                    if (this.charindex >= 10)
                        return new char?();
                    // Digits from code 48; the letter stages work the same way from 'a' (97) and
                    // 'A' (65).
                    return new char?((char)(48 + this.charindex));
                case FontLibraryCreator.Status.English:
                    if (this.charindex < 0)
                        return new char?();
                    if (this.charindex >= 26)
                        return new char?();
                    return new char?((char)(97 + this.charindex));
                case FontLibraryCreator.Status.EnglishUpperCase:
                    if (this.charindex < 0)
                        return new char?();
                    if (this.charindex >= 26)
                        return new char?();
                    return new char?((char)(65 + this.charindex));
                case FontLibraryCreator.Status.Chinese:
                    if (this.charindex < 0)
                        return new char?();
                    if (this.charindex >= 20902)
                        return new char?();
                    // 20902 code points: charindex 0 gives U+4E00 and 20901 gives U+9FA5.
                    return new char?((char)(19968 + this.charindex));
                default:
                    return new char?();
            }
        }

        /// <summary>
        /// Captures and stores the character displayed by the previous tick, then advances and
        /// displays the next one so that WPF renders it before the following tick. The capture must
        /// come first, because it relies on status and charindex still describing the character on
        /// screen.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.status != FontLibraryCreator.Status.Startup)
            {
                this.dibc.RefreshDCBitmap();
                int pixelWidth = this.dibc.GetPixelWidth();
                int pixelHeight = this.dibc.GetPixelHeight();
                byte[] pixs = new byte[pixelWidth * pixelHeight * 4];
                this.dibc.Capture(pixs, pixelWidth * 4);
                // Fixed margins of 20 pixels left and right, 50 at the top and 75 at the bottom;
                // dark pixels inside them never count.
                int left = 20;
                int right = pixelWidth - 20;
                int top = 50;
                int bottom = pixelHeight - 75;
                // Moves left inward until a column holds a pixel whose first byte is below 128,
                // meaning dark on light. On an all-light capture, left reaches right, and the box
                // shrinks to one pixel.
                for (; left < right; ++left)
                {
                    bool flag = false;
                    for (int index = top; index <= bottom; ++index)
                    {
                        if (pixs[(index * pixelWidth + left) * 4] < (byte)128)
                            flag = true;
                        if (flag)
                            break;
                    }
                    if (flag)
                        break;
                }
                for (; left < right; --right)
                {
                    bool flag = false;
                    for (int index = top; index <= bottom; ++index)
                    {
                        if (pixs[(index * pixelWidth + right) * 4] < (byte)128)
                            flag = true;
                        if (flag)
                            break;
                    }
                    if (flag)
                        break;
                }
                // Top and bottom are trimmed over the kept columns only, giving the tightest box
                // with inclusive edges.
                for (; top < bottom; ++top)
                {
                    bool flag = false;
                    for (int index = left; index <= right; ++index)
                    {
                        if (pixs[(top * pixelWidth + index) * 4] < (byte)128)
                            flag = true;
                        if (flag)
                            break;
                    }
                    if (flag)
                        break;
                }
                for (; top < bottom; --bottom)
                {
                    bool flag = false;
                    for (int index = left; index <= right; ++index)
                    {
                        if (pixs[(bottom * pixelWidth + index) * 4] < (byte)128)
                            flag = true;
                        if (flag)
                            break;
                    }
                    if (flag)
                        break;
                }
                // Example: in a 200-pixel-wide capture, dark pixels in columns 60 to 71 and rows
                // 58 to 73 give offset (58 * 200 + 60) * 4 = 46640, width 12 and height 16.
                using (FontBitmapEncoder fontBitmapEncoder = new FontBitmapEncoder(pixs, (top * pixelWidth + left) * 4, pixelWidth * 4, right - left + 1, bottom - top + 1))
                {
                    int[] bits = fontBitmapEncoder.Encode(true);
                    // charindex is not yet advanced, so this is still the character just captured.
                    char? current = this.GetChar();
                    // A null result from Encode skips the glyph without counting it. Otherwise the
                    // record holds the char, the width and height as ints, then the encoded ints.
                    if (current.HasValue && bits != null)
                    {
                        ++this.nwrote;
                        this.writer.Write(current.Value);
                        this.writer.Write(right - left + 1);
                        this.writer.Write(bottom - top + 1);
                        foreach (int bit in bits)
                            this.writer.Write(bit);
                    }
                }
            }
            ++this.charindex;
            char? next;
            // When a stage runs out, the next one starts at index 0. The order is Startup,
            // lowercase, uppercase, digits, then CJK ideographs, or the end if OnlyEn is set.
            while (!(next = this.GetChar()).HasValue)
            {
                bool finished = false;
                switch (this.status)
                {
                    case FontLibraryCreator.Status.Startup:
                        this.status = FontLibraryCreator.Status.English;
                        this.charindex = 0;
                        break;
                    case FontLibraryCreator.Status.English:
                        this.status = FontLibraryCreator.Status.EnglishUpperCase;
                        this.charindex = 0;
                        break;
                    case FontLibraryCreator.Status.EnglishUpperCase:
                        this.status = FontLibraryCreator.Status.Digital;
                        this.charindex = 0;
                        break;
                    case FontLibraryCreator.Status.Digital:
                        if (this.OnlyEn)
                        {
                            finished = true;
                        }
                        else
                        {
                            this.status = FontLibraryCreator.Status.Chinese;
                            this.charindex = 0;
                        }
                        break;
                    case FontLibraryCreator.Status.Chinese:
                        finished = true;
                        break;
                }
                if (finished)
                {
                    // Seeks back to the placeholder to store the final count. Then it closes the
                    // file, stops the timer and releases the capture.
                    this.stream.Position = 0L;
                    this.writer.Write(this.nwrote);
                    this.writer.Close();
                    this.writer = (BinaryWriter)null;
                    this.stream.Close();
                    this.stream = (FileStream)null;
                    this.timer.Stop();
                    this.timer = (DispatcherTimer)null;
                    this.dibc.Dispose();
                    this.dibc = (Win32DibCapture)null;
                    MessageBox.Show(string.Format("已生成到{0}", (object)this.filename));
                    return;
                }
            }
            this.Text.Text = next.Value.ToString();
        }

        public enum Status
        {
            None,
            Startup,
            Digital,
            English,
            EnglishUpperCase,
            Chinese,
            Japanise,
            Korean,
        }
    }
}
