/*
 * A tree node for the convert dialog: a playlist or a track, with its own NodeChecker and child
 * nodes. Each node listens to its checker and to every child. On any such change it recounts
 * TracksSelected and re-raises it, so the count bubbles up to the parent and to the view model.
 * TracksTotal follows the child count on each collection change.
 */
using GalaSoft.MvvmLight;
using Mediadl.MediaSources.Models;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Mediadl.Framework;
using Mediadl.Framework.Collections;

namespace MediaDownloader.Dialogs.ConvertDialog.Models
{
    public class Node : ObservableObject, IDisposable
    {
        private ObservableCollection<Node> _children;
        private MediaSourceInfo _mediaSourceInfo;
        private NodeChecker _checker;
        private Node _parent;
        private string _name;
        private int _tracksTotal;
        private int _tracksSelected;

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public int TracksTotal
        {
            get => _tracksTotal;
            private set => Set(ref _tracksTotal, value);
        }

        public int TracksSelected
        {
            get => _tracksSelected;
            private set => Set(ref _tracksSelected, value);
        }

        public ObservableCollection<Node> Children
        {
            get => _children;
            set => Set(ref _children, value);
        }

        public MediaSourceInfo MediaSourceInfo
        {
            get => _mediaSourceInfo;
            set => Set(ref _mediaSourceInfo, value);
        }

        public NodeChecker Checker
        {
            get => _checker;
            set => Set(ref _checker, value);
        }

        public Node Parent
        {
            get => _parent;
            set => Set(ref _parent, value);
        }

        public Node()
        {
            _children = new ObservableCollection<Node>();
            _children.CollectionChanged += OnCollectionChanged;

            // Nodes start checked, so every track the filler adds is selected by default. The
            // checker's notice from this initializer comes before the subscription below and
            // triggers no recount.
            Checker = new NodeChecker(this)
            {
                IsChecked = true
            };

            Checker.PropertyChanged += OnPropertyChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (Node oldItem in e.OldItems)
                {
                    oldItem.PropertyChanged -= OnPropertyChanged;
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (Node newItem in e.NewItems)
                {
                    // Subscribing before setting Parent means the Parent change itself runs
                    // OnPropertyChanged, so TracksSelected includes the new child at once.
                    // Example: adding three checked tracks leaves TracksTotal 3 and TracksSelected
                    // 3.
                    newItem.PropertyChanged += OnPropertyChanged;
                    newItem.Parent = this;
                }
            }

            TracksTotal = Children.Count;
            // Raised again even when Set saw no change, so listeners hear about every collection
            // change.
            RaisePropertyChanged(nameof(TracksTotal));
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for this node's own checker changes and for any child property change. Only
            // children whose IsChecked is exactly true count, so an indeterminate child is not
            // selected.
            TracksSelected = Children.Count(w => w.Checker.IsChecked == true);
            RaisePropertyChanged(nameof(TracksSelected));
        }

        /// <summary>
        /// Detaches the handlers this node placed on its children and its checker; the children
        /// themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            ActionHelper.SafeCall(() =>
            {
                Children.CollectionChanged -= OnCollectionChanged;
                Children.ForEach(w => w.PropertyChanged -= OnPropertyChanged);
            });

            Checker.PropertyChanged -= OnPropertyChanged;
        }
    }
}
