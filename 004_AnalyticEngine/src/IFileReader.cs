/*
 * Abstracts reading the whole file at a path into a byte array.
 */
namespace Analytic.Engine
{
    public interface IFileReader
    {
        byte[] Read(string path);
    }
}
