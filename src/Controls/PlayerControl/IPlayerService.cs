/*
 * Playback control operations, with the position measured in seconds.
 */
namespace MediaDownloader.Controls.PlayerControl
{
   public interface IPlayerService
   {
      void Play();

      void Pause();

      void Stop();

      void SetPosition(double seconds);

      double GetPosition();
   }
}
