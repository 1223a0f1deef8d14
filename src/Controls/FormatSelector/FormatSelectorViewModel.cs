/*
 * View model for the format picker. It offers every ConversionFormat value as a choice and starts
 * with Mp3 selected. It reads the HD flag from the download settings and keeps the corner and
 * button styles given at creation. Two commands open and close the popup through a visibility
 * flag. Each property raises change notifications through Set, so bound views follow it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using Mediadl.Convert.Models;
using Mediadl.Framework;
using Mediadl.Logic.ViewModels;
using MediaDownloader.Controls.FormatSelector.Enums;
using Mediadl.Settings;

namespace MediaDownloader.Controls.FormatSelector
{
    public class FormatSelectorViewModel : FlvtoViewModel<FormatSelector>
    {
        /// <summary>
        /// Creates instances with a chosen corner type and button style. The constructor's settings
        /// argument is not part of this signature.
        /// </summary>
        public interface IFactory
        {
            FormatSelectorViewModel Create(FormatSelectorCornerType formatSelectorCornerType, ButtonInitStyle buttonInitStyle);
        }
        
        /// <summary>
        /// Built once for the type, so every instance shares the same array of choices.
        /// </summary>
        private static readonly IReadOnlyCollection<ConversionFormat> SupportedFormats = EnumTranslator.GetValues<ConversionFormat>().ToArray();

        private ICommand _popupMouseLeaveCommand;
        private ICommand _showPopupCommand;
        private ConversionFormat _selectedFormat;
        private bool _isHDQuality;
        private bool _isPopUpVisible;
        private FormatSelectorCornerType _formatSelectorCornerType;
        private ButtonInitStyle _buttonInitStyle;

        public IReadOnlyCollection<ConversionFormat> Formats => SupportedFormats;

        public ConversionFormat SelectedFormat
        {
            get => _selectedFormat;
            set => Set(ref _selectedFormat, value);
        }

        public bool IsPopUpVisible
        {
            get => _isPopUpVisible;
            set => Set(ref _isPopUpVisible, value);
        }

        public FormatSelectorCornerType FormatSelectorCornerType
        {
            get => _formatSelectorCornerType;
            set => Set(ref _formatSelectorCornerType, value);
        }

        public bool IsHDQuality
        {
            get => _isHDQuality;
            set => Set(ref _isHDQuality, value);
        }

        public ButtonInitStyle ButtonInitStyle
        {
            get => _buttonInitStyle;
            set => Set(ref _buttonInitStyle, value);
        }

        public ICommand PopupMouseLeaveCommand => _popupMouseLeaveCommand ?? (_popupMouseLeaveCommand = new RelayCommand(() => IsPopUpVisible = false));
        /// <summary>
        /// Each run flips visibility, so one button both opens and closes the popup, while mouse
        /// leave only ever closes it.
        /// </summary>
        public ICommand ShowPopupCommand => _showPopupCommand ?? (_showPopupCommand = new RelayCommand(() => IsPopUpVisible = !IsPopUpVisible));

        public FormatSelectorViewModel(IDownloadSettings downloadSettings, FormatSelectorCornerType formatSelectorCornerType = FormatSelectorCornerType.LeftCorners, ButtonInitStyle buttonInitStyle = ButtonInitStyle.Blue)
        {
            FormatSelectorCornerType = formatSelectorCornerType;
            SelectedFormat = ConversionFormat.Mp3;
            // Read once here, so later changes to the download settings do not reach this
            // property.
            IsHDQuality = downloadSettings.IsHDQuality;
            ButtonInitStyle = buttonInitStyle;
        }
    }
}
