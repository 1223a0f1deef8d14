/*
 * User control that implements IPlayerService by passing each call to its MediaElement and
 * converting positions between seconds and TimeSpan.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MediaDownloader.Controls.PlayerControl
{
    /// <summary>
    /// Interaction logic for PlayerControl.xaml
    /// </summary>
    public partial class PlayerControl : UserControl, IPlayerService
    {
        public PlayerControl()
        {
            InitializeComponent();
        }

        public void Play()
        {
            _mediaElement.Play();
        }

        public void Pause()
        {
            _mediaElement.Pause();
        }

        public void Stop()
        {
            _mediaElement.Stop();
            // Close after Stop also releases the loaded media, rather than only rewinding it.
            _mediaElement.Close();
        }

        public void SetPosition(double seconds)
        {
            // For example, 90.5 becomes a position of 1 minute 30.5 seconds.
            _mediaElement.Position = TimeSpan.FromSeconds(seconds);
        }

        public double GetPosition()
        {
            return _mediaElement.Position.TotalSeconds;
        }
    }
}
