using System.Threading.Tasks;
using System.Windows.Controls;

namespace QuaveLin.UI.Helpers
{
    /// <summary>
    /// Shows a view of type T in the dialog host. The view is made when shown, on the calling
    /// thread, since prompts are built with view models on worker threads.
    /// </summary>
    public class Prompt<T> : IPrompt where T : UserControl
    {
        private readonly IDialogHost dialogHost;
        private readonly IFactory<T> viewFactory;

        public Prompt(IDialogHost dialogHost, IFactory<T> viewFactory)
        {
            this.dialogHost = dialogHost;
            this.viewFactory = viewFactory;
        }

        public Task<object> Show()
        {
            return dialogHost.Show(viewFactory.Create());
        }
    }
}
