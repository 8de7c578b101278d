namespace QuaveLin.UI.Helpers
{
    public interface IFactory<T>
    {
        T Create();
    }
}
