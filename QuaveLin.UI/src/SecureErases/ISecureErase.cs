/*
 * Groups secure-erase features under IRunnableFeature without adding members of its own.
 */
using QuaveLin.UI.Features;

namespace QuaveLin.UI.SecureErases
{
    public interface ISecureErase : IRunnableFeature
    {
    }
}
