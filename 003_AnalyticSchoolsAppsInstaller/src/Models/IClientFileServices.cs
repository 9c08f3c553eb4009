/*
 * Contract for writing a downloaded file under the install path.
 */
namespace Analytic.Schools.Apps.Installer.Models
{
    public interface IClientFileServices
    {
        void SaveFile(String name, byte[] data);
    }
}
