/*
 * Multi-value converter that computes a CornerRadius for format selector parts from a corner type
 * and a placement-mode string. It uses a radius and two flags set in XAML. Because it is a markup
 * extension that returns itself, it can be declared inline in a binding. Pop-up parts round only
 * the corners facing away from the button. Other parts round according to whether the pop-up is
 * showing and where it is placed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using MediaDownloader.Controls.FormatSelector.Enums;

namespace MediaDownloader.Controls.FormatSelector.Converters
{
   [ValueConversion(typeof(object[]), typeof(CornerRadius))]
   public class CornerTypeConverter : MarkupExtension, IMultiValueConverter
   {
      #region Constructor
      /// <summary>
      /// Shared zero radius returned by every fallback path.
      /// </summary>
      private static readonly CornerRadius NoCornerRadius = new CornerRadius(0);

      /// <summary>
      /// Defaults give no rounding, a non-pop-up part and a hidden pop-up.
      /// </summary>
      public CornerTypeConverter()
      {
         CornerRadius = 0;
         IsPopUpVisible = false;
         IsPopUp = false;
      }
      #endregion


      #region Fields and Properties

      [ConstructorArgument("CornerRadius")]
      public double CornerRadius { get; set; }

      [ConstructorArgument("IsPopUpVisible")]
      public bool IsPopUpVisible { get; set; }

      [ConstructorArgument("IsPopUp")]
      public bool IsPopUp { get; set; }


      #endregion


      #region Methods
      /// <summary>
      /// values[0] must be a FormatSelectorCornerType and values[1] a string naming a
      /// PlacementMode, parsed case-insensitively. Any missing, mistyped or unparseable value
      /// yields zero radius. CornerRadius arguments are in the order top-left, top-right,
      /// bottom-right, bottom-left.
      /// </summary>
      public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
      {
        if (values == null || values.Length < 2)
        {
          return NoCornerRadius;
        }
        if (!(values[0] is FormatSelectorCornerType cornerType) || !(values[1] is string placementModeString))
        {
          return NoCornerRadius;
        }
        if (!Enum.TryParse(placementModeString, true, out PlacementMode placementMode))
        {
          return NoCornerRadius;
        }
        // In pop-up mode, Bottom placement rounds only bottom corners and Top placement only top
        // corners, while AllCorners and NoCorners give the same result. Example: radius 4,
        // RightCorners, Bottom gives (0,0,4,0), which rounds only bottom-right.
        if (IsPopUp)
        {
          switch (new Tuple<FormatSelectorCornerType, PlacementMode>(cornerType, placementMode))
          {
            case var e when e.Item1 == FormatSelectorCornerType.LeftCorners && e.Item2 == PlacementMode.Bottom:
                return new CornerRadius(0, 0, 0, CornerRadius);
            case var e when e.Item1 == FormatSelectorCornerType.RightCorners && e.Item2 == PlacementMode.Bottom:
                return new CornerRadius(0, 0, CornerRadius, 0);
            case var e when e.Item1 == FormatSelectorCornerType.AllCorners && e.Item2 == PlacementMode.Bottom:
                return new CornerRadius(0, 0, CornerRadius, CornerRadius);
            case var e when e.Item1 == FormatSelectorCornerType.NoCorners && e.Item2 == PlacementMode.Bottom:
                return new CornerRadius(0, 0, CornerRadius, CornerRadius);
            
            case var e when e.Item1 == FormatSelectorCornerType.LeftCorners && e.Item2 == PlacementMode.Top:
                return new CornerRadius(CornerRadius, 0, 0, 0);
            case var e when e.Item1 == FormatSelectorCornerType.RightCorners && e.Item2 == PlacementMode.Top:
                return new CornerRadius(0, CornerRadius, 0, 0);
            case var e when e.Item1 == FormatSelectorCornerType.AllCorners && e.Item2 == PlacementMode.Top:
                return new CornerRadius(CornerRadius, CornerRadius, 0, 0);
            case var e when e.Item1 == FormatSelectorCornerType.NoCorners && e.Item2 == PlacementMode.Top:
                return new CornerRadius(CornerRadius, CornerRadius, 0, 0);
            
            
            // Any other placement, such as Left or Right, rounds all four corners.
            default:
                return new CornerRadius(CornerRadius, CornerRadius, CornerRadius, CornerRadius);
          }
        }

        // With the pop-up visible, only the corners away from it are rounded: Bottom placement
        // rounds top corners and Top rounds bottom ones. With it hidden, placement is ignored and
        // the whole side is rounded.
        switch (new Tuple<FormatSelectorCornerType, bool, PlacementMode>(cornerType, IsPopUpVisible, placementMode))
        {
          case var e when e.Item1 == FormatSelectorCornerType.LeftCorners && e.Item2:
            switch (e.Item3)
            {
              case PlacementMode.Bottom:
                return new CornerRadius(CornerRadius, 0, 0, 0);

              case PlacementMode.Top:
                return new CornerRadius(0, 0, 0, CornerRadius);
            }
            // A visible pop-up with a placement other than Top or Bottom falls out of the switch
            // to zero radius.
            break;
          case var e when e.Item1 == FormatSelectorCornerType.RightCorners && e.Item2:
            switch (e.Item3)
            {
              case PlacementMode.Bottom:
                return new CornerRadius(0, CornerRadius, 0, 0);

              case PlacementMode.Top:
                return new CornerRadius(0, 0, CornerRadius, 0);
            }
            break;
          // Example: radius 4, RightCorners, hidden gives (0,4,4,0), rounding both right corners.
          case var e when e.Item1 == FormatSelectorCornerType.RightCorners && !e.Item2:
            return new CornerRadius(0, CornerRadius, CornerRadius, 0);
          case var e when e.Item1 == FormatSelectorCornerType.LeftCorners && !e.Item2:
            return new CornerRadius(CornerRadius, 0, 0, CornerRadius);
          case var e when e.Item1 == FormatSelectorCornerType.AllCorners && e.Item2:
            switch (e.Item3)
            {
              case PlacementMode.Bottom:
                return new CornerRadius(CornerRadius, CornerRadius, 0, 0);

              case PlacementMode.Top:
                return new CornerRadius(0, 0, CornerRadius, CornerRadius);
            }
            break;
          case var e when e.Item1 == FormatSelectorCornerType.AllCorners && !e.Item2:
            return new CornerRadius(CornerRadius, CornerRadius, CornerRadius, CornerRadius);
        }
        // Reached for NoCorners outside pop-up mode and for unmatched placements while the pop-up
        // is visible.
        return NoCornerRadius;
      }

      public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
      {
         // Only one-way bindings are supported.
         throw new NotSupportedException();
      }

      public override object ProvideValue(IServiceProvider serviceProvider)
      {
         return this;
      }
      #endregion
   }
}
