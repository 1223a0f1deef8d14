/*
 * Declares ending the application with a given process exit code.
 */
namespace Mediadl.Logic.Shutdown
{
    public interface IShutdownProvider
    {
        void Shutdown(int exitCode);
    }
}
