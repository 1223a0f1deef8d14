/*
 * Single entry point for handling exceptions that arise during downloads.
 */
using System;

namespace MediaDownloader.Dialogs.ErrorDialog.Logic
{
   public interface IDownloadExceptionHandler
   {
      void HandleException(Exception ex);
   }
}
