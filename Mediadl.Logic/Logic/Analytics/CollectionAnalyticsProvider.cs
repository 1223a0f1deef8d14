/*
 * Sends collection events to IAnalyticsTracker under the single category "Collection", with action
 * names CreateStart, CreateSuccess, MoveStart and MoveSuccess. Move labels are built from the
 * conversion format, the HD flag and the source or target collection, using FormatLabel so the
 * format part reads the same in both move events.
 */
using Mediadl.Analytics;
using Mediadl.Convert.Models;
using Mediadl.Logic.Analytics.Enums;
using Mediadl.Storage.Models;

namespace Mediadl.Logic.Analytics
{
    public interface ICollectionAnalyticsProvider
    {
        void TrackCreateCollectionStart(CollectionEventSourceEnum source);

        void TrackCreateCollectionSuccess(string collectionName);

        void TrackMoveFileToCollectionStart(ConversionFormat format, bool isHd, MediaTaskType? collectionType, bool isMultiTrack);

        void TrackMoveFileToCollectionSuccess(ConversionFormat format, bool isHd, string collectionTitle, int collectionTrackCount);
    }

    public class CollectionAnalyticsProvider : ICollectionAnalyticsProvider
    {
        private const string Category = "Collection";
        private readonly IAnalyticsTracker _analyticsTracker;

        public CollectionAnalyticsProvider(IAnalyticsTracker analyticsTracker)
        {
            _analyticsTracker = analyticsTracker;
        }

        /// <summary>
        /// source.ToString() gives the enum member's name, so the label is "Button" or "Problem".
        /// </summary>
        public void TrackCreateCollectionStart(CollectionEventSourceEnum source) =>
            _analyticsTracker.SendEvent(Category, "CreateStart", source.ToString());

        public void TrackCreateCollectionSuccess(string collectionName) =>
            _analyticsTracker.SendEvent(Category, "CreateSuccess", collectionName);

        /// <summary>
        /// With an HD format F, a null collectionType and isMultiTrack false, the label reads
        /// "F_HD, from: none, multiTrack: False".
        /// </summary>
        public void TrackMoveFileToCollectionStart(ConversionFormat format, bool isHd, MediaTaskType? collectionType, bool isMultiTrack) =>
            _analyticsTracker.SendEvent(Category, "MoveStart",
                $"{FormatLabel(format, isHd)}, from: {collectionType?.ToString() ?? "none"}, multiTrack: {isMultiTrack}");

        /// <summary>
        /// Unlike the other methods here, this passes a fourth argument to SendEvent: the target
        /// collection's track count.
        /// </summary>
        public void TrackMoveFileToCollectionSuccess(ConversionFormat format, bool isHd, string collectionTitle, int collectionTrackCount) =>
            _analyticsTracker.SendEvent(Category, "MoveSuccess", $"{FormatLabel(format, isHd)}, to: {collectionTitle}", collectionTrackCount);

        /// <summary>
        /// The format's enum name, with "_HD" appended when isHd is set, so the HD and non-HD
        /// variants of one format get distinct labels.
        /// </summary>
        private static string FormatLabel(ConversionFormat format, bool isHd) => isHd ? $"{format}_HD" : format.ToString();
    }
}
