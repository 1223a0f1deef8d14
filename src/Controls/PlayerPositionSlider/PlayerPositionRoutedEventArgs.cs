/*
 * Routed event arguments that carry the playback position requested by a mouse action on the
 * position control.
 */
using System.Windows;

namespace MediaDownloader.Controls.PlayerPositionSlider
{
    public class PlayerPositionRoutedEventArgs: RoutedEventArgs
    {
        public double Position { get; }

        public PlayerPositionRoutedEventArgs(RoutedEvent routedEvent, double position)
            : base(routedEvent)
        {
            Position = position;
        }
    }
}
