/*
 * Parses a version after trimming surrounding white space, so " 1.2.3\n" from a feed gives 1.2.3.
 */
using System;

namespace Mediadl.Logic.Updater.Builders
{
    public interface IVersionInfoBuilder
    {
        /// <summary>Parses "major.minor[.build[.revision]]"; throws FormatException otherwise.</summary>
        Version Build(string version);
    }

    public class VersionInfoBuilder : IVersionInfoBuilder
    {
        public Version Build(string version) => Version.Parse(version.Trim());
    }
}
