/*
 * Corner sets for CornerTypeConverter; in pop-ups NoCorners behaves like AllCorners.
 */
namespace MediaDownloader.Controls.FormatSelector.Enums
{
   public enum FormatSelectorCornerType
   {
      LeftCorners,
      RightCorners,
      AllCorners,
      NoCorners
   }
}
