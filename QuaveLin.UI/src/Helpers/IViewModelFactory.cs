namespace QuaveLin.UI.Helpers
{
    public interface IViewModelFactory<VM>
    {
        VM Create();
    }

    public interface IViewModelFactory<M, VM>
    {
        VM Create();

        /// <summary>
        /// Builds the view model around the given model; the parameterless overload leaves the
        /// model to the factory.
        /// </summary>
        VM Create(M model);
    }
}
