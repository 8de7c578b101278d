/*
 * Produces a T on each Create call; out makes it covariant.
 */
namespace Bootstrapper.Core
{
    public interface IFactory<out T>
    {
        T Create();
    }
}
