/*
 * Reads the whole file at the given path into a byte array.
 */
using System.IO;

namespace Analytic.Engine
{
	public class FileReader : IFileReader
	{
		public byte[] Read(string path) => File.ReadAllBytes(path);
	}
}
