/*
 * A parent task that holds an ordered list of child decorators and derives its status from theirs.
 * Add sets the child's Parent and subscribes to its PropertyChanged, and Remove unsubscribes.
 * While a child is held, any change it reports is passed up as a Status change of the parent. Both
 * Add and Remove also announce a Status change themselves. The constructor fills the list through
 * Add in the given order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mediadl.Framework.Collections;
using Mediadl.Logic.Download;
using Mediadl.Logic.Workflow.Enums;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Workflow.Models
{
    /// <summary>
    /// A playlist or a collection with its tracks.
    /// </summary>
    public class MediaTaskPlaylistDecorator : MediaTaskDecoratorBase
    {
        private readonly List<MediaTaskDecoratorBase> _children = new List<MediaTaskDecoratorBase>();

        public MediaTaskPlaylistDecorator(MediaTask mediaTask, IEnumerable<MediaTaskDecoratorBase> children, IDownloadProvider downloadProvider)
            : base(mediaTask, downloadProvider)
        {
            children.ForEach(Add);
        }

        public override IReadOnlyList<MediaTaskDecoratorBase> Children => _children;

        // Downloading while a track is, else the earliest state of the tracks (queued, paused, failed,
        // completed); the record's own state counts only with no tracks.
        public override MediaTaskStatus Status
        {
            get
            {
                var states = _children.Select(w => w.Status).ToArray();
                if (states.Length == 0)
                    return base.Status;
                // Example: children Queued, Completed and Paused give Queued, the lowest in enum
                // order. Children Completed and Downloading give Downloading. Converting is not
                // singled out, so Converting and Queued give Queued.
                return states.Contains(MediaTaskStatus.Downloading) ? MediaTaskStatus.Downloading : states.Min();
            }
        }

        internal void Add(MediaTaskDecoratorBase child)
        {
            child.Parent = this;
            child.PropertyChanged += OnChildChanged;
            _children.Add(child);
            RaisePropertyChanged(nameof(Status));
        }

        internal void Remove(MediaTaskDecoratorBase child)
        {
            child.PropertyChanged -= OnChildChanged;
            _children.Remove(child);
            RaisePropertyChanged(nameof(Status));
        }

        private void OnChildChanged(object sender, PropertyChangedEventArgs e) => RaisePropertyChanged(nameof(Status));
    }
}
