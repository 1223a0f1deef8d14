using System.Windows.Media.Imaging;
using Mediadl.ID3Tags.Models;

namespace Mediadl.ID3Tags
{
    public interface IID3TagsEditor
    {
        /// <summary>
        /// The embedded cover, or null when there is none. Throws NotSupportedException for a file
        /// whose format or tags cannot be read.
        /// </summary>
        BitmapImage GetCoverImage(string filePath);

        ID3TagsInfo GetTags(string filePath);

        void SetTags(string filePath, ID3TagsInfo info);

        /// <summary>
        /// A null image path removes the cover.
        /// </summary>
        void SetCoverImage(string filePath, string coverImagePath);
    }
}
