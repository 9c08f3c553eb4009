/*
 * Part of the stand-in application server: keeps a message data map in a JSON file of the data
 * folder, so that what the server stores can be read and edited by hand.
 */
using Analytic.Engine;

namespace AnalyticServer;

internal static class JsonFile
{
    public static MsgDataMap Load(string path)
    {
        return File.Exists(path) ? (MsgDataMap)MsgData.CreateFromJsonText(File.ReadAllText(path)) : new MsgDataMap();
    }

    public static void Save(string path, MsgDataMap map)
    {
        File.WriteAllText(path, map.ToJson().ToString());
    }
}
