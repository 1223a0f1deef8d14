/*
 * Turns mouse clicks and drags over a grid into a requested playback position, raised as a
 * bubbling routed event that carries the new value. Position and Duration are dependency
 * properties set from outside. Duration scales the pointer's share of the grid width into the
 * requested position. Mouse handlers are attached when the pointer enters the grid and detached
 * when it leaves, and the slider's Tag switches between "Start" and "Stop" at the same points. A
 * click only raises the event; it does not set Position itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MediaDownloader.Controls.PlayerPositionSlider
{
    public partial class PlayerPositionControl
    {
        public double Position
        {
            get { return (double)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        /// <summary>
        /// Registered with a 0.0 default and a change callback, so bindings and styles can drive it
        /// like any dependency property.
        /// </summary>
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            nameof(Position),
            typeof(double),
            typeof(PlayerPositionControl),
            new FrameworkPropertyMetadata(0.0, OnPositionPropertyChanged));

        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.0. While it is 0 or negative, mouse input raises no position event,
        /// because both mouse handlers check Duration &gt; 0.
        /// </summary>
        public static readonly DependencyProperty DurationProperty = DependencyProperty.Register(
            nameof(Duration),
            typeof(double),
            typeof(PlayerPositionControl),
            new FrameworkPropertyMetadata(0.0, OnDurationPropertyChanged));

        public PlayerPositionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns early when the sender is not this control type or the new value is not a double.
        /// </summary>
        private static void OnPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PlayerPositionControl playerPositionSlider) || !(e.NewValue is double position))
            {
                return;
            }

            playerPositionSlider.Position = position;
        }

        private static void OnDurationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is PlayerPositionControl playerPositionSlider) || !(e.NewValue is double duration))
            {
                return;
            }

            playerPositionSlider.Duration = duration;
        }

        /// <summary>
        /// CLR wrapper over the routed event, so handlers can be attached in XAML or in code.
        /// Handlers receive a PlayerPositionRoutedEventArgs and can cast to it to read Position.
        /// </summary>
        public event RoutedEventHandler PositionChanged
        {
            add => AddHandler(PositionChangedEvent, value);
            remove => RemoveHandler(PositionChangedEvent, value);
        }

        /// <summary>
        /// Bubbling strategy, so ancestors of the control can also handle the event.
        /// </summary>
        public static readonly RoutedEvent PositionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(PositionChanged),
            RoutingStrategy.Bubble,
            typeof(RoutedEventHandler),
            typeof(PlayerPositionControl));

        private void RaisePositionChangedEvent(double newPosition)
        {
            var newEventArgs = new PlayerPositionRoutedEventArgs(PositionChangedEvent, newPosition);

            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Subscribing on enter and unsubscribing on leave keeps the click and move handlers active
        /// only while the pointer is over the grid. The pairs must stay balanced, or a handler
        /// would be added twice and fire twice per event.
        /// </summary>
        private void ManipulationGridOnMouseEnter(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            // Whatever reads the slider's Tag sees "Start" while the pointer is inside the grid
            // and "Stop" after it leaves.
            _playerPositionSlider.Tag = "Start";

            _manipulationGrid.MouseLeftButtonDown += ManipulationGridOnMouseLeftButtonDown;
            _manipulationGrid.MouseMove += ManipulationGridOnMouseMove;
        }

        private void ManipulationGridOnMouseLeave(object sender, MouseEventArgs e)
        {
            e.Handled = true;

            _playerPositionSlider.Tag = "Stop";

            _manipulationGrid.MouseLeftButtonDown -= ManipulationGridOnMouseLeftButtonDown;
            _manipulationGrid.MouseMove -= ManipulationGridOnMouseMove;
        }

        /// <summary>
        /// Maps the click's x offset to a position. For Duration 200 and a grid 400 wide, a click
        /// at x = 100 raises 200 * 100 / 400 = 50.
        /// </summary>
        private void ManipulationGridOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is Grid manipulationGrid))
            {
                return;
            }

            var point = e.GetPosition(manipulationGrid);

            if (Duration > 0)
            {
                RaisePositionChangedEvent(Duration * point.X / manipulationGrid.RenderSize.Width);
            }
        }

        /// <summary>
        /// Uses the same mapping as a click, but only while the left button is held, so dragging
        /// across the grid raises a stream of position events.
        /// </summary>
        private void ManipulationGridOnMouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender is Grid manipulationGrid))
            {
                return;
            }

            var point = e.GetPosition(manipulationGrid);

            if (e.LeftButton == MouseButtonState.Pressed && Duration > 0)
            {
                RaisePositionChangedEvent(Duration * point.X / manipulationGrid.RenderSize.Width);
            }
        }
    }
}
