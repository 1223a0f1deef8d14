/*
 * Sets up the WPF application from injected services. The constructor keeps the parser, clipboard
 * checker and notify service, caps the default animation frame rate, loads the XAML and
 * initializes global exception handling. On startup it parses this process's command line, then
 * initializes notifications and starts clipboard checking; command lines passed in through
 * SignalExternalCommandLineArgs go to the same parser.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Animation;
using Mediadl.Framework.Wpf.Utilities;
using Mediadl.Logic.CommandLine;
using Mediadl.Logic.Exceptions;
using Mediadl.Logic.Clipboard;
using Mediadl.Logic.Notify;

namespace MediaDownloader
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : ISingleInstanceApp
	{
		private readonly ICommandLineParametersParser _commandLineParametersParser;
		private readonly IClipboardChecker _clipboardChecker;
		private readonly INotifyService _notifyService;

		public App(
			IGlobalExceptionHandler globalExceptionHandler,
			ICommandLineParametersParser commandLineParametersParser,
			IClipboardChecker clipboardChecker,
			INotifyService notifyService
			)
		{
			_commandLineParametersParser = commandLineParametersParser;
			_clipboardChecker = clipboardChecker;
			_notifyService = notifyService;

			// Overrides the default for every Timeline, so animations without their own frame rate
			// run at 30 frames per second.
			Timeline.DesiredFrameRateProperty.OverrideMetadata(
				  typeof(Timeline),
				  new FrameworkPropertyMetadata { DefaultValue = 30 });

			InitializeComponent();

			globalExceptionHandler.Initialize();
		}

		#region ISingleInstanceApp Members

		public bool SignalExternalCommandLineArgs(IList<string> args)
		{
			_commandLineParametersParser.Parse(args.ToArray());

			// Returns true whatever the parser did with the arguments.
			return true;
		}

		#endregion

		protected override void OnStartup(StartupEventArgs e)
		{
			// The array from GetCommandLineArgs starts with the executable path, so the parser
			// receives that too.
			_commandLineParametersParser.Parse(System.Environment.GetCommandLineArgs());

			_notifyService.Initialize();
			_clipboardChecker.Start();
		}
	}
}
