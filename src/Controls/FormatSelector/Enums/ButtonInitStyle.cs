/*
 * Named initial visual styles a format selector button can use.
 */
namespace MediaDownloader.Controls.FormatSelector.Enums
{
   public enum ButtonInitStyle
   {
      Blue,
      Vine
   }
}
