/*
 * Holds one file's name, path and bytes under an ID that defaults to a new GUID string.
 */
using System;

namespace Analytic.Engine
{
	public class FileDescriptor
	{
		public string ID { get; set; } = Guid.NewGuid().ToString();
		public string Filename { get; set; } = "";
		public string FilePath { get; set; } = "";
		public byte[] FileBytes { get; set; }
	}
}
