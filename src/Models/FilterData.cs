/*
 * Pairs a file filter mode with the id of a parent item.
 */
namespace MediaDownloader.Models
{
    public class FilterData
    {
        public FilesFilterMode FilterMode { get; set; }
        public long ParentId { get; set; }
    }
}
