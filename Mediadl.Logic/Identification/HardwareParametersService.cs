/*
 * An empty service interface with a memberless implementation and no behaviour.
 */
namespace Mediadl.Identification
{
    public interface IHardwareParametersService
    {
    }

    public class HardwareParametersService : IHardwareParametersService
    {
    }
}
