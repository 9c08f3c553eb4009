using System.Linq;
using System.Net.NetworkInformation;

namespace Analytic.Schools.Wpf;

public static class MacAddressTool
{
    /// <summary>
    /// The physical address of the first network interface that is up, other than loopback, as
    /// hex digits; empty when there is none.
    /// </summary>
    public static string GetMacAddress()
    {
        return NetworkInterface.GetAllNetworkInterfaces()
            .Where(x => x.OperationalStatus == OperationalStatus.Up && x.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .Select(x => x.GetPhysicalAddress().ToString())
            .FirstOrDefault() ?? "";
    }
}
