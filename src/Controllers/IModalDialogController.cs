namespace TeltaTro.MelsaNex.Controllers
{
    /// <summary>
    /// The contract of a controller behind a modal dialog.
    /// </summary>
    public interface IModalDialogController
    {
    }
}
