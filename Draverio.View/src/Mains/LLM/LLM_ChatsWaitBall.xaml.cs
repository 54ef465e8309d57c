/*
 * Shows a looping wait animation of five WaitBall elements on a canvas while the control is
 * visible. A 10 ms DispatcherTimer is created each time IsVisible turns true and is stopped when
 * it turns false. Each tick raises a shared counter and derives every ball's Tick from it, with
 * the balls staggered by a fixed gap, so they start one after another and then cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Draverio.View.Mains.LLM
{
    /// <summary>
    /// LLM_ChatsWaitBall.xaml 的交互逻辑
    /// </summary>
    public partial class LLM_ChatsWaitBall : UserControl
    {
        /// <summary>
        /// 等待动画的球集合
        /// </summary>
        private List<WaitBall> balls;

        /// <summary>
        /// 当前的时钟计数 - 控制球的移动
        /// </summary>
        private int balltick;

        /// <summary>
        /// 一个动画周期的时钟计数
        /// </summary>
        private int balltickmax;

        /// <summary>
        /// 游标生成间隔 - 控制球的间距
        /// </summary>
        private int ballspan;

        /// <summary>
        /// 控制动画的计时器对象
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer;

        public LLM_ChatsWaitBall()
        {
            InitializeComponent();
            InitializeBalls();
        }

        /// <summary>
        /// 初始化等待动画的球
        /// </summary>
        protected void InitializeBalls()
        {
            balls = new List<WaitBall>();
            balltick = 0;
            // One cycle is 270 ticks, about 2.7 s at 10 ms per tick, and each ball starts 10 ticks
            // after the one before it.
            balltickmax = 270;
            ballspan = 10;
            for (int i = 0; i < 5; i++)
            {
                WaitBall ball = new WaitBall();
                // Every ball shares the same start point; their spacing comes only from the
                // staggered Tick values.
                ball.Start = new Point(4, 4); // 防止被切边
                ball.TickMax = balltickmax;
                balls.Add(ball);
                CV_Balls.Children.Add(ball);
            }
        }

        /// <summary>
        /// 监视属性更改事件
        /// 根据是否显示，开关动画计时器
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == IsVisibleProperty)
            {
                // Only an actual false-to-true or true-to-false change acts, so a new timer is
                // created on each showing and the current one is stopped on each hiding.
                if ((bool)e.OldValue == false && (bool)e.NewValue == true)
                {
                    // 开始动画计时
                    timer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
                    timer.Interval = TimeSpan.FromMilliseconds(10);
                    timer.Tick += OnTimer;
                    timer.Start();
                }
                if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                {
                    timer.Tick -= OnTimer;
                    timer.Stop();
                }
            }
        }

        /// <summary>
        /// 是动画计时器的时钟，每隔10毫秒发生一次
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimer(object sender, EventArgs e)
        {
            balltick++;
            for (int i = 0; i < balls.Count(); i++)
            {
                var ball = balls[i];
                // Example: at balltick 25, ball 0 has Tick 25, ball 1 has 15, ball 2 has 5, and
                // balls 3 and 4 stay hidden. At balltick 270, ball 0 wraps to 0.
                if (balltick - ballspan * i < 0)
                {
                    ball.Tick = 0;
                    ball.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ball.Tick = (balltick - ballspan * i) % balltickmax;
                    ball.Visibility = Visibility.Visible;
                }
            }
        }
    }
}
