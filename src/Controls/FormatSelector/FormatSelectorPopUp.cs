/*
 * Popup that, on opening, records in Tag whether it appeared above ("Top") or below ("Bottom") its
 * parent, and stops a click that closes it from going further.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace MediaDownloader.Controls.FormatSelector
{
    public class FormatSelectorPopUp : Popup
    {
        protected override void OnOpened(EventArgs e)
        {
            if (VisualTreeHelper.GetParent(this) is UIElement parent && Child != null)
            {
                var pointHome = Child.TranslatePoint(new Point(0, 0), parent);
                // A negative Y means the child's origin lies above the parent's origin, so the
                // popup opened upward.
                Tag = pointHome.Y < 0 ? "Top" : "Bottom";
            }

            base.OnOpened(e);
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            var wasOpen = IsOpen;
            base.OnPreviewMouseLeftButtonDown(e);
            if (wasOpen && IsOpen is false)
            {
                e.Handled = true;
            }
        }
    }
}
