using System.Collections.Generic;

namespace Mediadl.Logic.CommandLine
{
    public interface ICommandLineParametersParser
    {
        /// <summary>
        /// Acts on a command line: the one of this process at start, or one handed over by a
        /// later launch. Called on the UI thread.
        /// </summary>
        void Parse(IEnumerable<string> args);
    }
}
