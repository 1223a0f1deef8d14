/*
 * Identifies which window a subscription lock applies to: main or purchase dialog.
 */
namespace MediaDownloader.Controls.Subscribe.Models
{
   public enum SubscribeLockTarget
   {
      MainWindow,
      BuyInAppDialog
   }
}
