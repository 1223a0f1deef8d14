namespace Mediadl.Analytics.Providers
{
    public interface ILanguageProvider
    {
        /// <summary>Two-letter ISO code of the current UI language.</summary>
        string GetLanguage();
    }
}
