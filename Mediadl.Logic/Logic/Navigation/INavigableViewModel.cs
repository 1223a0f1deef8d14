namespace Mediadl.Logic.Navigation
{
    /// <summary>
    /// A page's view model that wants to know when its page is shown.
    /// </summary>
    public interface INavigableViewModel
    {
        /// <summary>
        /// The page was navigated to, with the extra data given to Navigate.
        /// </summary>
        void OnNavigated(object extraData);

        /// <summary>
        /// The page is shown again by GoBack, with the extra data of that earlier navigation.
        /// </summary>
        void OnNavigatedBack(object extraData);
    }
}
