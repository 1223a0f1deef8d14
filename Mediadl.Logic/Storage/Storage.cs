using System.Collections.Generic;
using System.Linq;
using Mediadl.JsonStorage;
using Mediadl.Storage.Builders;
using Mediadl.Storage.Models;

namespace Mediadl.Storage
{
    /// <summary>
    /// What the store file holds: every task record and the last id given out.
    /// </summary>
    public class MediaContext
    {
        public long LastId { get; set; }
        public List<MediaTask> Tasks { get; set; } = new List<MediaTask>();
    }

    public interface IMediaContextFactory
    {
        MediaContext Load();

        void Save(MediaContext context);
    }

    public class MediaContextFactory : IMediaContextFactory
    {
        private readonly IJsonStorageProvider _jsonStorageProvider;
        private readonly IRepositoryPathBuilder _repositoryPathBuilder;

        public MediaContextFactory(IJsonStorageProvider jsonStorageProvider, IRepositoryPathBuilder repositoryPathBuilder)
        {
            _jsonStorageProvider = jsonStorageProvider;
            _repositoryPathBuilder = repositoryPathBuilder;
        }

        public MediaContext Load() => _jsonStorageProvider.Load<MediaContext>(_repositoryPathBuilder.GetPath()) ?? new MediaContext();

        public void Save(MediaContext context) => _jsonStorageProvider.Save(_repositoryPathBuilder.GetPath(), context);
    }

    /// <summary>
    /// The task records, kept in memory and written out whole after each change.
    /// </summary>
    public interface IMediaTaskRepository
    {
        IReadOnlyList<MediaTask> GetAll();

        /// <summary>
        /// Gives each record a new id.
        /// </summary>
        void Add(IEnumerable<MediaTask> tasks);

        void Remove(IEnumerable<long> ids);

        /// <summary>
        /// Writes the records after a change to them.
        /// </summary>
        void Save();
    }

    public class MediaTaskRepository : IMediaTaskRepository
    {
        private readonly object _sync = new object();
        private readonly IMediaContextFactory _mediaContextFactory;
        private MediaContext _context;

        public MediaTaskRepository(IMediaContextFactory mediaContextFactory)
        {
            _mediaContextFactory = mediaContextFactory;
        }

        private MediaContext Context => _context ?? (_context = _mediaContextFactory.Load());

        public IReadOnlyList<MediaTask> GetAll()
        {
            lock (_sync)
                return Context.Tasks.ToArray();
        }

        public void Add(IEnumerable<MediaTask> tasks)
        {
            lock (_sync)
            {
                foreach (var task in tasks)
                {
                    task.Id = ++Context.LastId;
                    Context.Tasks.Add(task);
                }
                Save();
            }
        }

        public void Remove(IEnumerable<long> ids)
        {
            lock (_sync)
            {
                var set = new HashSet<long>(ids);
                Context.Tasks.RemoveAll(w => set.Contains(w.Id));
                Save();
            }
        }

        public void Save()
        {
            lock (_sync)
                _mediaContextFactory.Save(Context);
        }
    }
}
