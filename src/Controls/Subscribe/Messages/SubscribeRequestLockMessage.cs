/*
 * Messenger message sent when a checkout starts. It carries that checkout's cancellation source
 * and the SubscribeLockTarget the lock is aimed at.
 */
using System.Threading;
using GalaSoft.MvvmLight.Messaging;
using MediaDownloader.Controls.Subscribe.Models;

namespace MediaDownloader.Controls.Subscribe.Messages
{
    internal class SubscribeRequestLockMessage: MessageBase
    {
        public CancellationTokenSource Cts { get; }

        public SubscribeLockTarget SubscribeLockTarget { get; }

        public SubscribeRequestLockMessage(CancellationTokenSource cts, SubscribeLockTarget subscribeLockTarget)
        {
            Cts = cts;
            SubscribeLockTarget = subscribeLockTarget;
        }
    }
}
