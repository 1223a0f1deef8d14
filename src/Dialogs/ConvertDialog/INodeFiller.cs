/*
 * Asynchronously populates a caller-supplied observable collection of Node items from one URL or
 * from several URLs. Both overloads accept an optional cancellation token.
 */
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using MediaDownloader.Dialogs.ConvertDialog.Models;

namespace MediaDownloader.Dialogs.ConvertDialog
{
   public interface INodeFiller
   {
      Task FillNodeCollectionAsync(ObservableCollection<Node> nodeCollection, string url, CancellationToken cancellationToken = default);

      Task FillNodeCollectionAsync(ObservableCollection<Node> nodeCollection, System.Collections.Generic.IReadOnlyCollection<string> urls, CancellationToken cancellationToken = default);
   }
}
