namespace Mediadl.Storage.Models
{
    public class ConversionParameters
    {
        public bool IsHd { get; set; }
    }
}
