/*
 * Draws a small white robot (rounded head, two eye strokes, two arm strokes) and animates it only
 * while visible. OnPropertyChanged starts a 20 ms DispatcherTimer when IsVisible turns true and
 * stops and drops it when it turns false. Each tick advances time and repaints. OnRender maps time
 * to a phase that drives, in turn, the first arm swing, the second arm swing and a squash of the
 * head.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.LLM.Gens
{
    using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
    using Dispatcher = System.Windows.Threading.Dispatcher;
    using DispatcherPriority = System.Windows.Threading.DispatcherPriority;

    /// <summary>
    /// 机器人的图标，可见时循环播放两只手臂先后摆动、头部缩放的动画。
    /// </summary>
    public class LLM_AIRobotIcon : Control
    {
        /// <summary>
        /// 动画的帧数
        /// </summary>
        int timemax = 100;
        /// <summary>
        /// Exists only while the control is visible. The null check on show keeps a second timer
        /// from starting, and clearing it on hide lets the next show create a fresh one.
        /// </summary>
        DispatcherTimer timer;
        /// <summary>
        /// 当前动画的进度
        /// </summary>
        int time;

        override protected void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                if (IsVisible)
                {
                    if (timer is null)
                    {
                        timer = new DispatcherTimer(DispatcherPriority.Normal);
                        // With 100 frames at 20 ms each, one full loop lasts about two seconds.
                        timer.Interval = TimeSpan.FromMilliseconds(20);
                        timer.Tick += Timer_Tick;
                        timer.Start();
                    }
                }
                else
                {
                    if (!(timer is null))
                    {
                        timer.Stop();
                        timer.Tick -= Timer_Tick;
                        timer = null;
                    }
                }
            }
        }

        override protected void OnRender(DrawingContext ctx)
        {
            base.OnRender(ctx);
            double m = (double)time / timemax;
            double scale_camera = 0.0;
            double w = 16, h = 10, handle = 12;
            if (m > 0.7)
            {
                // This is a triangle pulse over m in 0.7..1: it is 0 at the ends and 1 at m =
                // 0.85. At the peak w = 13.6 and h = 11.5, and handle = 22 - h keeps the bottom
                // edge at 22, the same as the resting 12 + 10.
                scale_camera = 1.0 - Math.Abs(0.85 - m) / 0.15;
                w *= 1.0 - scale_camera * 0.15;
                h *= 1.0 + scale_camera * 0.15;
                handle = 22 - h;
            }
            double center_x = this.ActualWidth / 2, center_y = handle + h / 2;
            double x = center_x - w / 2;
            double camera_diff = w * 0.4;
            double camera_size = 2, camera_handle = 6;
            double arm_angle_1 = 95;
            double arm_angle_2 = 85;
            // The first arm rests at 95°, rises to 125° at m = 0.2 and is back by 0.4. The second
            // arm starts at 0.3, so the two swings overlap briefly.
            if (m < 0.4)
            {
                double scaled = 1.0 - Math.Abs(0.2 - m) / 0.2;
                arm_angle_1 += 30 * scaled;
            }
            if (m > 0.3 && m < 0.7)
            {
                // The second arm rests at 85°, falls to 55° at m = 0.5 and is back at 0.7.
                double scaled = 1.0 - Math.Abs(0.5 - m) / 0.2;
                arm_angle_2 -= 30 * scaled;
            }

            arm_angle_1 *= Math.PI / 180;
            arm_angle_2 *= Math.PI / 180;
            var cameraA = new Point(center_x - camera_diff, handle);
            var cameraB = new Point(center_x + camera_diff, handle);
            // Sine is negated because WPF y grows downward, so 90° points straight up.
            var armV1 = new Vector(Math.Cos(arm_angle_1), -Math.Sin(arm_angle_1));
            var armV2 = new Vector(Math.Cos(arm_angle_2), -Math.Sin(arm_angle_2));
            // Each arm starts camera_size pixels out from its point on the head's top edge and
            // runs camera_handle pixels further in the same direction.
            cameraA += armV1 * camera_size;
            cameraB += armV2 * camera_size;
            var armA = cameraA + armV1 * camera_handle;
            var armB = cameraB + armV2 * camera_handle;

            var r1 = x + w * 0.25;
            var r2 = x + w * 0.75;
            var r3 = handle + h * 0.2;
            var r4 = handle + h * 0.5;

            var pen = new Pen(Brushes.White, 2);

            ctx.DrawRoundedRectangle(null, pen, new Rect(x, handle, w, h), 3, 3);
            ctx.DrawLine(pen, new Point(r1, r3), new Point(r1, r4));
            ctx.DrawLine(pen, new Point(r2, r3), new Point(r2, r4));
            ctx.DrawLine(pen, cameraA, armA);
            ctx.DrawLine(pen, cameraB, armB);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Wraps at timemax, so after frame 99 the loop restarts at 0.
            time = (time + 1) % timemax;
            this.InvalidateVisual();
        }
    }
}
