/*
 * Shows an animated GIF as a WPF Image by decoding every frame of the file named by Core and
 * showing the frame picked by the Tick property. Setting Core reloads the frames. A Tick change
 * sets Source to the frame at that index, or to nothing when the index is out of range. A
 * Storyboard animates Tick from the first frame to the last and repeats, so playback is just a
 * stream of Tick changes. The animation runs only while the control is visible, has frames and its
 * root is not editing, and it is restarted when the frames, Frequency or visibility change.
 */
using Draverio.Common;
using Draverio.Common.MessageBoxs;
using Draverio.Common.UDVs.Objects;
using Draverio.View.UDVs.Visuals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// Wpf实现的UserData类型Gif图控件类
    /// </summary>
    public class UDVWpfGifImage : Image, IDisposable
    {
        /// <summary>
        /// Replacing Core reloads the GIF. The constructor also binds Margin and the stretch
        /// settings through Core, so those follow a new Core without extra code.
        /// </summary>
        public static readonly DependencyProperty CoreProperty = DependencyProperty.Register("Core", typeof(IUDVGifImage), typeof(UDVWpfGifImage), new PropertyMetadata(null, OnPropertyChanged_Core));
        /// <summary>
        /// Index into frames, default 0, that the storyboard animates. Setting it by hand shows
        /// that frame, but while the storyboard runs the animated value takes precedence over a
        /// local value.
        /// </summary>
        public static readonly DependencyProperty TickProperty = DependencyProperty.Register("Tick", typeof(int), typeof(UDVWpfGifImage), new PropertyMetadata(0, OnPropertyChanged_Tick));
        /// <summary>
        /// Milliseconds per frame step, default 20; AnimBegin multiplies it by the number of steps
        /// to get the cycle length.
        /// </summary>
        public static readonly DependencyProperty FrequencyProperty = DependencyProperty.Register("Frequency", typeof(int), typeof(UDVWpfGifImage), new PropertyMetadata(20, OnPropertyChanged_Frequency));

        private UDVWpfRoot root;
        /// <summary>
        /// Decoded frames of the current GIF, or null when nothing is loaded; each method that
        /// reads it checks for null first.
        /// </summary>
        private List<BitmapFrame> frames;
        private Int32Animation anim;
        /// <summary>
        /// The running storyboard, kept so AnimEnd can stop it; null when no animation runs.
        /// </summary>
        private Storyboard storyboard;

        /// <summary>创建动话图UserData显示模式对象</summary>
        public UDVWpfGifImage(UDVWpfRoot _root) : base()
        {
            this.root = _root;
            // IsEnabled follows the root. The other three bindings use this control as their
            // source with paths through Core, so they re-resolve whenever Core is replaced.
            BindingOperations.SetBinding(this, IsEnabledProperty, new Binding("IsEnabled") { Source = root, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, MarginProperty, new Binding("Core.Padding") { Source = this, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, StretchProperty, new Binding("Core.Stretch") { Source = this, Mode = BindingMode.OneWay });
            BindingOperations.SetBinding(this, StretchDirectionProperty, new Binding("Core.StretchDirection") { Source = this, Mode = BindingMode.OneWay });
        }

        /// <summary>释放资源</summary>
        public void Dispose()
        {
            // Clearing Core runs LoadGif, which drops the frames, clears Source and, while
            // visible, stops the storyboard.
            this.Core = null;
            this.root = null;
        }

        #region 属性
        /// <summary>动话图控制源</summary>
        public IUDVGifImage Core
        {
            get { return (IUDVGifImage)GetValue(CoreProperty); }
            set { SetValue(CoreProperty, value); }
        }

        private static void OnPropertyChanged_Core(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UDVWpfGifImage)) return;
            ((UDVWpfGifImage)d).OnCoreChanged(e);
        }
        protected virtual void OnCoreChanged(DependencyPropertyChangedEventArgs e)
        {
            LoadGif();
        }
        #endregion

        #region 属性
        /// <summary>动话图的滴答</summary>
        public int Tick
        {
            get { return (int)GetValue(TickProperty); }
            set { SetValue(TickProperty, value); }
        }

        private static void OnPropertyChanged_Tick(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UDVWpfGifImage)) return;
            ((UDVWpfGifImage)d).OnTickChanged(e);
        }
        protected virtual void OnTickChanged(DependencyPropertyChangedEventArgs e)
        {
            LoadFrameOfTick();
        }
        #endregion

        #region 属性
        /// <summary>动话图的频率</summary>
        public int Frequency
        {
            get { return (int)GetValue(FrequencyProperty); }
            set { SetValue(FrequencyProperty, value); }
        }

        private static void OnPropertyChanged_Frequency(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UDVWpfGifImage)) return;
            ((UDVWpfGifImage)d).OnFrequencyChanged(e);
        }
        protected virtual void OnFrequencyChanged(DependencyPropertyChangedEventArgs e)
        {
            // A new Frequency only matters for a running animation, so a hidden control waits
            // until it is shown again, when AnimBegin reads the current value.
            if (this.IsVisible)
            {
                AnimEnd();
                AnimBegin();
            }
        }
        #endregion

        /// <summary>释放动话图</summary>
        protected void FreeGif()
        {
            if (frames == null) return;
            frames.Clear();
            frames = null;
        }

        /// <summary>加载动话图</summary>
        protected void LoadGif()
        {
            // Old frames are dropped first, so no Core, a non-GIF name, a missing file or a failed
            // decode leaves no image shown.
            FreeGif();
            FileStream stream = null;
            try
            {
                // Returns here still run finally, which clears Source and stops the old storyboard.
                if (Core == null) return;
                if (string.IsNullOrEmpty(Core.Filename)) return;
                // This checks only the extension, case-insensitively. A file named otherwise is
                // never shown, and a misnamed file reaches the decoder, where its error goes to
                // the catch.
                if (!Core.Filename.EndsWith(".gif", StringComparison.CurrentCultureIgnoreCase)) return;
                if (!File.Exists(Core.Filename)) return;
                // 使用BitmapDecoder为图片制作相关的数组
                stream = File.OpenRead(Core.Filename);
                // OnLoad caching reads all frame data now, which lets finally close the stream
                // while the frames stay usable.
                BitmapDecoder decoder = BitmapDecoder.Create(stream, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                frames = decoder.Frames.ToList(); // 获取gif的frames
            }
            catch (Exception ex)
            {
                // A read or decode error is shown to the user and logged. Frames stays null, so
                // finally clears Source.
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            finally
            {
                if (stream != null) stream.Close();
                // Runs on success, on failure and on an early return, so Source always matches the new
                // frame list.
                LoadFrameOfTick();
                if (this.IsVisible)
                {
                    // Stopping first keeps a single storyboard, and the new one is sized for the
                    // new frame count.
                    AnimEnd();
                    AnimBegin();
                }
            }
        }

        /// <summary>加载对应滴答的动话帧</summary>
        protected void LoadFrameOfTick()
        {
            BitmapFrame frame = null;
            try
            {
                if (frames == null) return;
                if (Tick < 0) return;
                // An out-of-range Tick, such as 12 on a 10-frame GIF, leaves frame null, so
                // finally blanks the image instead of keeping a stale frame.
                if (Tick >= frames.Count()) return;
                frame = frames[Tick];
            }
            catch (Exception ex)
            {
                App.MW.ShowUnder(ex.Message, Enum_MessageBoxIcon.Error);
                App.Log.WriteLine(ex.Message);
                App.Log.WriteLine(ex.StackTrace);
            }
            finally
            {
                this.Source = frame;
            }
        }

        /// <summary>动画开始</summary>
        protected void AnimBegin()
        {
            if (root == null)  return;
            // In editing mode the GIF stays on whatever frame Tick selects instead of playing.
            if (root.IsEditing) return;
            if (frames == null) return;
            if (frames.Count() == 0) return;
            // Tick runs from 0 to Count-1 over Frequency*(Count-1) ms. For example, 10 frames at
            // Frequency 20 give 0..9 in 180 ms, and RepeatBehavior.Forever then starts again from
            // 0. A one-frame GIF gets a zero duration.
            anim = new Int32Animation(0, frames.Count() - 1, TimeSpan.FromMilliseconds(Frequency * (frames.Count() - 1)));
            storyboard = new Storyboard();
            storyboard.Children.Add(anim);
            storyboard.RepeatBehavior = RepeatBehavior.Forever;
            Storyboard.SetTargetProperty(anim, new PropertyPath(TickProperty));
            // Begun as controllable, so Stop(this) in AnimEnd can stop it.
            storyboard.Begin(this, true);
        }

        /// <summary>动画结束</summary>
        protected void AnimEnd()
        {
            if (storyboard == null) return;
            // Stopping takes the animation off Tick, so Tick returns to its non-animated value.
            storyboard.Stop(this);
            this.storyboard = null;
            this.anim = null;
        }

        /// <summary>当属性被改变</summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Visibility drives playback: hiding the control stops the storyboard and showing it
            // starts a new one.
            if (e.Property == UIElement.IsVisibleProperty)
            {
                if (this.IsVisible)
                    AnimBegin();
                else
                    AnimEnd();
            }
        }
    }
}
