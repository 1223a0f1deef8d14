using System.Collections.Generic;
using System.Linq;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Workflow.Models
{
    /// <summary>
    /// A playlist or a collection with its tracks.
    /// </summary>
    public class MediaTaskPlaylistDecorator : MediaTaskDecoratorBase
    {
        private readonly List<MediaTaskDecoratorBase> _children;

        public MediaTaskPlaylistDecorator(MediaTask mediaTask, IEnumerable<MediaTaskDecoratorBase> children) : base(mediaTask)
        {
            _children = children.ToList();
        }

        public override IReadOnlyList<MediaTaskDecoratorBase> Children => _children;
    }
}
