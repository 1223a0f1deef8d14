/*
 * Messenger message sent after a checkout returns or fails, naming the SubscribeLockTarget to
 * release.
 */
using GalaSoft.MvvmLight.Messaging;
using MediaDownloader.Controls.Subscribe.Models;

namespace MediaDownloader.Controls.Subscribe.Messages
{
    public class SubscribeRequestUnlockMessage: MessageBase
    {
        public SubscribeLockTarget SubscribeLockTarget { get; }

        public SubscribeRequestUnlockMessage(SubscribeLockTarget subscribeLockTarget)
        {
            SubscribeLockTarget = subscribeLockTarget;
        }
    }
}
