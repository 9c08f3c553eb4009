using System.IO;
using Analytic.Engine;

namespace Analytic.Schools.Wpf;

/// <summary>
/// Reads the last employee and position Finds kept in the cache folder, one encoded
/// FindDataCollection per file. A missing file means that no Find was kept.
/// </summary>
public class FoundSetCache : IFoundSetCache
{
    public FindDataCollection? LoadEmployeeFind() => Load("EmployeeFind");

    public FindDataCollection? LoadPositionFind() => Load("PositionFind");

    private static FindDataCollection? Load(string name)
    {
        var path = Path.Combine(StandardValues.CachePath, name + ".find");
        if (!File.Exists(path))
            return null;

        var map = new MsgDataMap();
        map.Decode(File.ReadAllBytes(path), 0);
        var finds = new FindDataCollection();
        finds.MsgDecode(map);
        return finds;
    }
}
