/*
 * Fields a file list can be sorted by: name, type, size, creation date.
 */
namespace MediaDownloader.Models
{
   public enum FilesSortingField
   {
      Name,
      Type,
      Size,
      CreateDate
   }
}
