/*
 * Shows a borderless notification window that slides up from below the bottom-right corner of the
 * work area, stays for a while, then slides back down out of view. One shared instance, g_Notify,
 * is filled with two message strings through its view model and shown by InitSplasher. The window
 * moves through four states: setting Status runs OnStatusChanged, which drives a Storyboard
 * animating Window.Top. Each animation's Completed handler advances the state to Opened or Hidden,
 * and a DispatcherTimer moves Opened on to Hiding. Mouse enter and leave pause the countdown,
 * restart it, or reopen a window that is closing.
 */
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Animation;
using SystemColors = System.Windows.SystemColors;
using Timer = System.Windows.Forms.Timer;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// Interaction logic for NotifyWindow.xaml
    /// </summary>
    public partial class NotifyWindow : Window
    {
        public NotifyWindowViewModel vm;
        /// <summary>
        /// A single shared instance is created when the type is first used; InitSplasher creates a
        /// new one if this field has been set to null.
        /// </summary>
        public static NotifyWindow g_Notify = new NotifyWindow();


        private System.Windows.Threading.DispatcherTimer m_Timer = null;


        private Storyboard m_Storyboard;
        private DoubleAnimation m_Animation;
        private double m_iOpenY;
        private double m_iNormalY;
        /// <summary>
        /// Completion handlers are kept as fields so that the same delegate instances can be
        /// detached from the storyboard before each new transition.
        /// </summary>
        private EventHandler m_ArrivedHidden;
        private EventHandler m_ArrivedOpened;

        private Object thisLock = new Object();
        // 布局
        private int m_iOpenningMilliseconds = 1000;
        private int m_iHidingMilliseconds = 1000;
        private int m_iStayOpenMilliseconds = 1000;
        /// <summary>
        /// Added to the gap between the window's right edge and the work area's right edge, in
        /// device-independent units.
        /// </summary>
        private int m_LeftOffset = 0; // 距离右侧位置

        public NotifyWindow()
        {
            InitializeComponent();

            ShowInTaskbar = false;
            // Showing without activation keeps keyboard focus in whatever window the user is
            // working in.
            this.ShowActivated = false;


            vm = new NotifyWindowViewModel(this);
            this.DataContext = vm;

            this.Loaded += OnWindowLoaded;
        }

        /// <summary>
        /// Sets the two message texts on the shared instance's view model and applies short timings
        /// (200 ms in, 3000 ms shown, 200 ms out). It then shows the window and starts the open
        /// sequence; any exception is only logged.
        /// </summary>
        public void InitSplasher(string strMsg1 = "", string strMsg2 = "")
        {
            if (g_Notify == null)
            {
                g_Notify = new NotifyWindow();
            }
            g_Notify.vm.strNr1 = strMsg1;
            g_Notify.vm.strNr2 = strMsg2;
            try
            {
                g_Notify.OpeningMilliseconds = 200;
                g_Notify.StayOpenMilliseconds = 3000;
                g_Notify.HidingMilliseconds = 200;
                g_Notify.Show();
                Notify();
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("窗口拒绝点击:" + ex.Message + ",请检查网络代理设置");
            }

        }

        /// <summary>
        /// 信息提示
        /// </summary>
        public void Notify()
        {
            // When the window is already fully open, restarting the timer gives the message a full
            // stay-open period again instead of re-running the animation.
            if (m_Status == NotifyState.Opened)
            {
                m_Timer.Stop();
                m_Timer.Start();
            }
            else
            {
                // The Status setter ignores a value equal to the current one, so calling this
                // while already Opening changes nothing.
                Status = NotifyState.Opening;
            }


        }

        /// <summary>
        /// Until OnWindowLoaded runs, this holds Opening, the enum's zero value.
        /// </summary>
        private NotifyState m_Status;

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Positioning needs ActualWidth and ActualHeight, which are only known after layout,
            // so it happens on Loaded.
            CalPosition(false);
            // The storyboard does not exist yet, so OnStatusChanged returns early here and only
            // the state field changes.
            Status = NotifyState.Hidden;

            m_Timer = new System.Windows.Threading.DispatcherTimer();
            m_Timer.Interval = TimeSpan.FromMilliseconds(m_iStayOpenMilliseconds);
            m_Timer.Tick += OnTimerTick;

            m_Animation = new DoubleAnimation();
            Storyboard.SetTargetProperty(m_Animation, new PropertyPath(Window.TopProperty));


            m_Storyboard = new Storyboard();
            m_Storyboard.Children.Add(m_Animation);
            // With FillBehavior.Stop, Top drops back to its base value when the animation ends, so
            // the Opened and Hidden branches call CalPosition to set Top explicitly.
            m_Storyboard.FillBehavior = FillBehavior.Stop;

            m_ArrivedHidden = new EventHandler(Storyboard_ArrivedHidden);
            m_ArrivedOpened = new EventHandler(Storyboard_ArrivedOpened);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property.Name == "(Window.Top)")
            {
                if ((double)e.NewValue != (double)e.OldValue)
                {
                    if ((double)e.OldValue != m_iOpenY)
                    {
                        BringToFront();
                    }
                }
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            ShowInTaskbar = false;
            base.OnInitialized(e);
        }
        public int OpeningMilliseconds
        {
            get { return m_iOpenningMilliseconds; }
            set
            {
                m_iOpenningMilliseconds = value;
                OnPropertyChanged("OpeningMilliseconds");
            }
        }
        public int HidingMilliseconds
        {
            get { return m_iHidingMilliseconds; }
            set
            {
                m_iHidingMilliseconds = value;
                OnPropertyChanged("HidingMilliseconds");
            }
        }
        public int StayOpenMilliseconds
        {
            get { return m_iStayOpenMilliseconds; }
            set
            {
                m_iStayOpenMilliseconds = value;
                // Before Loaded the timer does not exist; OnWindowLoaded then reads this field
                // when it creates the timer.
                if (m_Timer != null)
                    m_Timer.Interval = TimeSpan.FromMilliseconds(m_iStayOpenMilliseconds);
                OnPropertyChanged("StayOpenMilliseconds");
            }
        }

        public int LeftOffset
        {
            get { return m_LeftOffset; }
            set
            {
                m_LeftOffset = value;
                OnPropertyChanged("LeftOffset");
            }
        }


        private NotifyState Status
        {
            get { return m_Status; }
            set
            {
                if (value != m_Status)
                {
                    m_Status = value;
                    OnStatusChanged();
                }
            }
        }
        /// <summary>
        /// Converts the window's bounds to device pixels using the DPI scale, asks WinForms for the
        /// working area of that screen, and converts back. For example, at scale 1.5 a working-area
        /// right edge of 2880 px is 1920 units; with width 300 and offset 0, Left becomes 1620.
        /// </summary>
        private void CalPosition(bool isOpen)
        {
            double scaleX = 1, scaleY = 1;
            PresentationSource source = PresentationSource.FromVisual(this);
            if (source != null && source.CompositionTarget != null)
            {
                scaleX = source.CompositionTarget.TransformToDevice.M11;
                scaleY = source.CompositionTarget.TransformToDevice.M22;
            }
            Rectangle rect = new Rectangle((int)(this.Left * scaleX), (int)(this.Top * scaleY), (int)(this.ActualWidth * scaleX), (int)(this.ActualHeight * scaleY));
            rect = Screen.GetWorkingArea(rect);

            this.Left = rect.Right / scaleX - this.ActualWidth - m_LeftOffset;

            // The primary screen height puts the window's top at the bottom edge of the screen,
            // out of view, while m_iNormalY rests its bottom on the working area's bottom edge.
            m_iOpenY = SystemParameters.PrimaryScreenHeight;
            m_iNormalY = rect.Bottom / scaleY - this.ActualHeight;

            if (isOpen)
                Top = m_iNormalY;
            else
                Top = m_iOpenY;
        }

        private void BringToFront()
        {
            // Setting Topmost and clearing it raises the window above other windows without
            // leaving it pinned on top.
            Topmost = true;
            Topmost = false;
        }

        private void OnStatusChanged()
        {
            if (m_Storyboard == null)
                return;
            // Stopping and removing both handlers first ensures that only the handler for the new
            // transition runs when the next animation completes.
            m_Storyboard.Stop(this);
            m_Storyboard.Completed -= m_ArrivedHidden;
            m_Storyboard.Completed -= m_ArrivedOpened;

            if (m_Status != NotifyState.Hidden)
            {
                BringToFront();
            }

            if (m_Status == NotifyState.Opened)
            {
                Topmost = true;
                CalPosition(true);
                // While the pointer is over the window the countdown is not started; OnMouseLeave
                // starts it later.
                if (!IsMouseOver)
                {
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
            else if (m_Status == NotifyState.Opening)
            {
                Topmost = true;
                Visibility = System.Windows.Visibility.Visible;
                BringToFront();
                int iTime = CalMilliseconds(m_iOpenningMilliseconds, m_iNormalY);
                // A zero duration means the window is already at the target, so the state moves
                // straight to Opened without animating.
                if (iTime < 1)
                {
                    Status = NotifyState.Opened;
                }
                else
                {
                    m_Animation.To = m_iNormalY;
                    m_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, iTime));

                    m_Storyboard.Completed += m_ArrivedOpened;
                    // The true argument makes the storyboard controllable, which Stop(this) needs
                    // in order to halt it on the next state change.
                    m_Storyboard.Begin(this, true);
                }
            }
            else if (m_Status == NotifyState.Hiding)//显示消失
            {
                Topmost = true;
                int iTime = CalMilliseconds(m_iHidingMilliseconds, m_iOpenY);
                if (iTime < 1)
                {

                    Status = NotifyState.Hidden;
                }
                else
                {
                    m_Animation.To = m_iOpenY;
                    m_Animation.Duration = new Duration(new TimeSpan(0, 0, 0, 0, iTime));

                    m_Storyboard.Completed += m_ArrivedHidden;
                    m_Storyboard.Begin(this, true);
                }
            }
            else if (m_Status == NotifyState.Hidden)
            {
                Topmost = false;
                // Moving the window back below the screen puts the next opening animation's
                // starting point there.
                CalPosition(false);
                Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Scales the maximum time by the distance still to travel relative to the window height.
        /// With height 200, Top 980, target 880 and a maximum of 200 ms, the distance is 100, the
        /// fraction 0.5, and the result 100 ms.
        /// </summary>
        private int CalMilliseconds(int iMaxMilliseconds, double iTop)
        {
            if (Top == iTop)
            {
                return 0;
            }
            double fHeight = System.Math.Abs(Top - iTop);
            double fplace = fHeight / this.ActualHeight;
            return (int)(iMaxMilliseconds * fplace);
        }

        /// <summary>
        /// 消失回调
        /// </summary>
        protected virtual void Storyboard_ArrivedHidden(object sender, EventArgs e)
        {
            Status = NotifyState.Hidden;
        }

        /// <summary>
        /// 显示动画回调
        /// </summary>
        protected virtual void Storyboard_ArrivedOpened(object sender, EventArgs e)
        {
            Status = NotifyState.Opened;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Stopping the timer makes each countdown fire once; if the pointer is over the window
            // it stays open until the pointer leaves.
            m_Timer.Stop();
            if (!IsMouseOver)
            {
                Status = NotifyState.Hiding;
            }
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            if (Status == NotifyState.Opened)
            {
                m_Timer.Stop();
            }
            else if (Status == NotifyState.Hidden || Status == NotifyState.Hiding)
            {
                // Hovering over a window that is closing sends it back up from its current
                // position.
                Status = NotifyState.Opening;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            if (Status == NotifyState.Opened)
            {
                m_Timer.Stop();
                m_Timer.Start();
            }
            base.OnMouseEnter(e);
        }
        /// <summary>
        /// 消失
        /// </summary>
        public void ForceHidden()
        {
            // Jumps directly to Hidden, which stops any running animation and moves the window
            // below the screen without sliding.
            Status = NotifyState.Hidden;
        }

        /// <summary>
        /// Raised by the timing and offset property setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private enum NotifyState
        {
            Opening = 0,
            Opened = 1,
            Hiding = 2,
            Hidden = 3,
        }

        private void Control_Button_Click_1(object sender, RoutedEventArgs e)
        {
            ForceHidden();
        }
    }
}
