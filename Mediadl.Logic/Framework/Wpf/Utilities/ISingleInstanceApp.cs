using System.Collections.Generic;

namespace Mediadl.Framework.Wpf.Utilities
{
    /// <summary>
    /// An application that takes the command line of later launches.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
