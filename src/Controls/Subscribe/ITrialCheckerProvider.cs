/*
 * Decides whether a trial offer may show, and records the default offer shown.
 */
namespace MediaDownloader.Controls.Subscribe
{
   public interface ITrialCheckerProvider
   {
      bool IsTrialReadyToShow();

      void SetDefaultOfferShown();
   }
}
