using System;
using System.IO;
using Mediadl.Common;

namespace Mediadl.Storage.Builders
{
    public interface IRepositoryPathBuilder
    {
        string GetPath();
    }

    public class RepositoryPathBuilder : IRepositoryPathBuilder
    {
        private readonly string _folder;

        /// <summary>
        /// The store lies beside the settings file unless another folder is given.
        /// </summary>
        public RepositoryPathBuilder(string folder = null)
        {
            _folder = folder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ConfigurationTokens.ApplicationName);
        }

        public string GetPath() => Path.Combine(_folder, "tasks.json");
    }

    public interface IMediaTaskConditionBuilder
    {
    }

    public class MediaTaskConditionBuilder : IMediaTaskConditionBuilder
    {
    }
}
