/*
 * Categories for filtering a file list, from all files to custom collections.
 */
namespace MediaDownloader.Models
{
   public enum FilesFilterMode
   {
      All,
      Video,
      Audio,
      Playlist,
      CustomCollection
   }
}
