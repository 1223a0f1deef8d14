/*
 * Turns the update feed text into an UpdateInfo: the XML parser gives the document, the version
 * builder parses the version, and the critical flag is read directly.
 */
using System.IO;
using Mediadl.Logic.Updater.Models;
using Mediadl.Logic.XmlParser;

namespace Mediadl.Logic.Updater.Builders
{
    public interface IUpdateInfoBuilder
    {
        /// <summary>
        /// Reads the update feed: &lt;update&gt;&lt;version&gt;1.2.3&lt;/version&gt;&lt;critical&gt;true&lt;/critical&gt;&lt;/update&gt;;
        /// "critical" may be left out (false).
        /// </summary>
        UpdateInfo Build(string feed);
    }

    public class UpdateInfoBuilder : IUpdateInfoBuilder
    {
        private readonly IXmlParser _xmlParser;
        private readonly IVersionInfoBuilder _versionInfoBuilder;

        public UpdateInfoBuilder(IXmlParser xmlParser, IVersionInfoBuilder versionInfoBuilder)
        {
            _xmlParser = xmlParser;
            _versionInfoBuilder = versionInfoBuilder;
        }

        public UpdateInfo Build(string feed)
        {
            var root = _xmlParser.Parse(feed).Root;
            // A missing root or version element throws InvalidDataException; an empty version
            // reaches the version builder and fails there.
            var version = (string) root?.Element("version") ?? throw new InvalidDataException("The update feed has no version.");
            // The bool? cast reads true, false, 1 or 0, throws FormatException on other text, and
            // a missing element gives false.
            return new UpdateInfo(_versionInfoBuilder.Build(version), (bool?) root.Element("critical") ?? false);
        }
    }
}
