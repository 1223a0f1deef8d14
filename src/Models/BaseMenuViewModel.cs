/*
 * Holds one menu entry's name, image data, view model type and parameters, plus an alert flag
 * whose setter raises change notification through ObservableObject.Set.
 */
using System;
using GalaSoft.MvvmLight;

namespace MediaDownloader.Models
{
    public class BaseMenuViewModel : ObservableObject
    {
        private bool _isAlertVisible;

        public string Name { get; set; }

        public string ImageData { get; set; }

        public Type ViewModelType { get; set; }

        public object Parameters { get; set; }

        public bool IsAlertVisible
        {
            get => _isAlertVisible;
            set => Set(ref _isAlertVisible, value);
        }
    }
}
