/*
 * Declares an interface and an implementing class, both without members.
 */
namespace Mediadl.Logic.Today
{
    public interface ITodayService
    {
    }

    public class TodayService : ITodayService
    {
    }
}
