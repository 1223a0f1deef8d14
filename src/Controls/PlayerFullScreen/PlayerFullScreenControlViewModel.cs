using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Messages;
using Mediadl.Logic.ViewModels;
using Mediadl.Logic.Workflow.Models;
using MediaDownloader.Controls.PlayerControl;

namespace MediaDownloader.Controls.PlayerFullScreen
{
    /// <summary>
    /// Plays a task in a full-screen window with its own player, starting from the state the
    /// embedded player had. Leaving it raises Closed (close button or the window closed) or
    /// Minimized (minimize button or a double click) once, before the window closes, so the
    /// listener can still read the player state.
    /// </summary>
    public class PlayerFullScreenControlViewModel : FlvtoViewModel<PlayerFullScreenControl>, IDisposable
    {
        public interface IFactory
        {
            PlayerFullScreenControlViewModel Create(MediaTaskDecoratorBase mediaTask, double position, double volume, bool isMuted, bool isLoopEnabled);
        }

        private readonly IMessenger _messenger;
        private bool _isLeft;

        public event Action OnPlayerFullScreenControlClosed;
        public event Action OnPlayerFullScreenControlMinimized;

        public PlayerControlViewModel PlayerControl { get; }

        public PlayerFullScreenControlViewModel(MediaTaskDecoratorBase mediaTask, double position, double volume, bool isMuted, bool isLoopEnabled,
            PlayerControlViewModel playerControl, IMessenger messenger, IDispatcherHelper dispatcherHelper)
        {
            PlayerControl = playerControl;
            _messenger = messenger;
            PlayerControl.IsFullScreen = true;
            PlayerControl.IsMaximizeButtonVisible = false;
            PlayerControl.OnCloseButtonClicked += OnClose;
            PlayerControl.OnMinimizeButtonClicked += OnMinimize;
            PlayerControl.OnMouseLeftButtonDoubleClicked += OnMinimize;

            TypedView.WindowStyle = WindowStyle.None;
            TypedView.WindowState = WindowState.Maximized;
            TypedView.Content = PlayerControl.View;
            TypedView.Closed += OnViewClosed;

            PlayerControl.MediaTask = mediaTask;
            PlayerControl.Volume = volume;
            PlayerControl.IsMuted = isMuted;
            PlayerControl.IsLoopEnabled = isLoopEnabled;
            PlayerControl.Play();
            PlayerControl.SetPosition(position);

            // The embedded panel ignores play requests while this window is open, so the next or
            // previous track asked for here plays here. The handler is kept alive until Dispose unregisters it.
            _messenger.Register<RequestPlayMediaTaskMessage>(this, m => dispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                if (m.MediaTask?.CanPlay() != true)
                    return;
                PlayerControl.MediaTask = m.MediaTask;
                PlayerControl.Play();
            }), true);
        }

        /// <summary>
        /// Closes the window without raising Closed or Minimized.
        /// </summary>
        public void Close()
        {
            _isLeft = true;
            PlayerControl.Stop();
            TypedView.Close();
        }

        private void OnClose() => Leave(OnPlayerFullScreenControlClosed);

        private void OnMinimize() => Leave(OnPlayerFullScreenControlMinimized);

        private void Leave(Action handler)
        {
            if (_isLeft)
                return;
            _isLeft = true;
            PlayerControl.Pause();
            handler?.Invoke();
            PlayerControl.Stop();
            TypedView.Close();
        }

        private void OnViewClosed(object sender, EventArgs e)
        {
            if (_isLeft)
                return;
            _isLeft = true;
            PlayerControl.Stop();
            OnPlayerFullScreenControlClosed?.Invoke();
        }

        public void Dispose()
        {
            _messenger.Unregister(this);
            PlayerControl.OnCloseButtonClicked -= OnClose;
            PlayerControl.OnMinimizeButtonClicked -= OnMinimize;
            PlayerControl.OnMouseLeftButtonDoubleClicked -= OnMinimize;
            TypedView.Closed -= OnViewClosed;
            PlayerControl.Dispose();
        }
    }
}
