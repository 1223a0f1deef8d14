namespace Mediadl.Storage.Models
{
    public enum MediaTaskType
    {
        Single,
        Playlist,
        Collection
    }
}
