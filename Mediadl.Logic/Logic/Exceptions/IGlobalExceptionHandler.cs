namespace Mediadl.Logic.Exceptions
{
    public interface IGlobalExceptionHandler
    {
        /// <summary>
        /// Routes every exception nothing caught to IExceptionHandler. Called once, on the UI
        /// thread, after the application object exists.
        /// </summary>
        void Initialize();
    }
}
