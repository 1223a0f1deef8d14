/*
 * Drives the raffle tray balloon: it records the display on construction, opens the raffle link on
 * the try command, and hides the popup on close or when the hide scheduler fires. Hovering
 * reschedules the hide and resets the notify icon's own balloon timer through the shared
 * NotifyViewModel. Hiding collapses the view, and the resulting visibility change to false runs
 * Cleanup, which detaches both handlers and disposes the scheduler.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.Framework.Scheduling;
using Mediadl.Logic.Dispatcher;
using Mediadl.Logic.Raffle;
using Mediadl.Logic.ViewModels;
using MediaDownloader.Notify.Logic;

namespace MediaDownloader.Notify.Raffle
{
    public class RaffleTrayViewModel : FlvtoViewModel<RaffleTrayPopup>
    {
        private readonly IDispatcherHelper _dispatcherHelper;
        private readonly IRaffleProvider _raffleProvider;
        /// <summary>
        /// Carries the Hide action as its event data; it is only scheduled from ResetCloseTimer, on
        /// mouse enter.
        /// </summary>
        private readonly IScheduler<Action> _hideScheduler;
        private readonly NotifyViewModel _notifyViewModel;
        private ICommand _closeCommand;
        private ICommand _tryCommand;
        private ICommand _mouseEnterCommand;

        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new RelayCommand(Hide));

        public ICommand TryCommand => _tryCommand ?? (_tryCommand = new RelayCommand(OnTryPress));

        public ICommand MouseEnterCommand => _mouseEnterCommand ?? (_mouseEnterCommand = new RelayCommand(ResetCloseTimer));

        /// <summary>
        ///     Class constructor
        /// </summary>
        /// <param name="notifyViewModel"></param>
        /// <param name="dispatcherHelper"></param>
        /// <param name="raffleProvider"></param>
        /// <param name="hideScheduler"></param>
        public RaffleTrayViewModel(NotifyViewModel notifyViewModel, IDispatcherHelper dispatcherHelper, IRaffleProvider raffleProvider,
            IScheduler<Action> hideScheduler)
        {
            _dispatcherHelper = dispatcherHelper;
            _raffleProvider = raffleProvider;
            _notifyViewModel = notifyViewModel;
            _hideScheduler = hideScheduler;
            _hideScheduler.Expired += OnHideSchedulerExpired;
            // The provider is told the popup was shown when the view model is constructed, before
            // the balloon is actually displayed.
            _raffleProvider.RaffleTrayPopupShown();
            // The handler is attached to the view so that hiding the popup by any route releases
            // this view model's resources.
            TypedView.IsVisibleChanged += OnIsVisibleChanged;
        }

        /// <summary>
        ///     Event handler that will free up resources when popup closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            // NewValue is read as a nullable bool, so a non-bool value leaves isVisible null and
            // cleanup is skipped.
            var isVisible = eventArgs.NewValue as bool?;
            if (isVisible != null && !isVisible.Value)
            {
                Cleanup();
            }
        }

        private void OnTryPress()
        {
            _raffleProvider.OpenRaffleUrl();
            // The popup hides after the raffle link is opened, which in turn leads to Cleanup.
            Hide();
        }

        /// <summary>
        ///     Reschedules popup close to popup close timeout and resets the tray balloon close timer
        /// </summary>
        private void ResetCloseTimer()
        {
            // Each hover restarts the countdown with the configured balloon timeout, scheduling
            // Hide as the scheduler's payload.
            _hideScheduler.Schedule(Hide, ConfigurationTokens.ClipboardCheckBaloonTimeout);
            // The notify icon's balloon timer is reset too, so neither timer closes the popup
            // while the pointer stays over it.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => _notifyViewModel.ResetTimer());
        }

        /// <summary>
        ///     Event handler for popup close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHideSchedulerExpired(object sender, EventArgs<Action> e)
        {
            // Runs the action stored with the schedule, which is Hide in this class.
            e.Data();
        }

        /// <summary>
        ///     Hides popup
        /// </summary>
        private void Hide()
        {
            // Collapsing the view changes IsVisible to false, and OnIsVisibleChanged then runs
            // Cleanup.
            _dispatcherHelper.CheckBeginInvokeOnUI(() => View.Visibility = Visibility.Collapsed);
        }

        public override void Cleanup()
        {
            // Handlers are detached before the scheduler is disposed so no expiry can reach this
            // instance afterwards; base cleanup comes last.
            TypedView.IsVisibleChanged -= OnIsVisibleChanged;
            _hideScheduler.Expired -= OnHideSchedulerExpired;
            _hideScheduler.Dispose();
            base.Cleanup();
        }

        /// <summary>
        ///     Factory, that creates RaffleTrayViewModel
        /// </summary>
        public interface IFactory
        {
            /// <summary>
            ///     Creates new RaffleTrayViewModel instance
            /// </summary>
            /// <param name="notifyViewModel"></param>
            /// <returns></returns>
            RaffleTrayViewModel Create(NotifyViewModel notifyViewModel);
        }
    }
}
