namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// Adds a help action to the modal dialog controller contract.
    /// </summary>
    public interface INotificationsPreferencesController : IModalDialogController
    {
        /// <summary>
        /// The help button.
        /// </summary>
        void ShowHelp();
    }
}
