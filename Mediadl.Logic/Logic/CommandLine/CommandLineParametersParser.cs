using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Mediadl.Common;
using Mediadl.Framework;
using Mediadl.Logic.MainWindowProvider;

namespace Mediadl.Logic.CommandLine
{
    /// <summary>
    /// Shows and activates the main window, unless the command line holds
    /// ConfigurationTokens.AutoRunArgument (the start with Windows), which leaves the program in
    /// the tray.
    /// </summary>
    public class CommandLineParametersParser : ICommandLineParametersParser
    {
        private readonly IMainWindowProvider _mainWindowProvider;

        public CommandLineParametersParser(IMainWindowProvider mainWindowProvider)
        {
            _mainWindowProvider = mainWindowProvider;
        }

        public void Parse(IEnumerable<string> args)
        {
            if (args.Any(a => a.IsEqualsIgnoreCase(ConfigurationTokens.AutoRunArgument)))
                return;

            var window = _mainWindowProvider.MainWindow;
            window.Show();
            if (window.WindowState == WindowState.Minimized)
                window.WindowState = WindowState.Normal;
            window.Activate();
        }
    }
}
