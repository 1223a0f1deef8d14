/*
 * Holds a node's three-state check mark and keeps the tree consistent. A value that is set spreads
 * down to all descendants, and each parent is then recomputed as true, false or null (mixed) from
 * its children, climbing toward the root. Values are written to the field directly and announced
 * once at the end of each SetIsChecked.
 */
using GalaSoft.MvvmLight;
using System.Linq;

namespace MediaDownloader.Dialogs.ConvertDialog.Models
{
    public class NodeChecker : ObservableObject
    {
        private readonly Node _node;

        public bool? IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }

        private bool? _isChecked = false;

        public NodeChecker(Node node)
        {
            _node = node;
        }

        public bool GetChecked()
        {
            return _isChecked.HasValue && _isChecked.Value;
        }

        public void SetIsChecked(bool? value, bool updateChildren = true, bool updateParent = true)
        {
            try
            {
                _isChecked = value;

                // A null value is not pushed down. Children skip parent verification, so the
                // parent is recomputed once after the loop rather than once per child.
                if (updateChildren && _isChecked.HasValue && _node.Children.Any())
                {
                    foreach (var node in _node.Children)
                    {
                        node.Checker.SetIsChecked(_isChecked, true, false);
                    }
                }

                if (updateParent)
                {
                    // Example: unchecking one of three checked tracks leaves true, false, true, so
                    // the playlist's mark becomes null.
                    _node.Parent?.Checker.VerifyCheckState();
                }

                RaisePropertyChanged(nameof(IsChecked));
            }
            catch
            {
                // ignored
            }
        }

        private void VerifyCheckState()
        {
            try
            {
                bool? state = null;

                // With no children, the state stays null.
                for (int i = 0; i < _node.Children.Count; ++i)
                {
                    bool? current = _node.Children[i].Checker.IsChecked;

                    if (i == 0)
                    {
                        state = current;
                    }
                    else if (state != current)
                    {
                        state = null;
                        break;
                    }
                }

                // updateChildren is false so the computed state doesn't overwrite the children it
                // came from; updateParent stays true so the check climbs further up.
                SetIsChecked(state, false);
            }
            catch
            {
                // ignored
            }
        }
    }
}
