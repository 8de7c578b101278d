using System.Threading.Tasks;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// A prompt shown to the user; a null result means it was declined or dismissed.
    /// </summary>
    public interface IPrompt
    {
        Task<object> Show();
    }

    /// <summary>
    /// A prompt about an item; a null result means it was declined or dismissed.
    /// </summary>
    public interface IPrompt<T>
    {
        Task<object> Show(T item);
    }
}
