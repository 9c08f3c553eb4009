/*
 * Wraps System.IO.Compression to convert between raw bytes and in-memory zip archives. The
 * ZipSingleFile overloads route a file path or a byte array into the Stream version, which writes
 * one entry. UnzipSingleFile reads a byte array or a stream and returns that one entry's content,
 * throwing unless the archive holds exactly one entry. UnzipToDirectory writes every entry under a
 * target folder, checking each path through GetEntryPath. UnzipToByteArrays and ZipByteArrays
 * handle multi-entry archives entirely in memory, and IsZipFile tests whether a stream opens as an
 * archive with at least one entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Analytic.Engine
{
    public static class ZipUtilities
    {
        public static byte[] ZipSingleFile(string filePath)
        {
            // The file stays open only while its contents are copied into the archive, and the
            // entry takes the file's name without its folder.
            using (var inputStream = File.OpenRead(filePath))
            {
                var entryName = Path.GetFileName(filePath);
                return ZipSingleFile(inputStream, entryName);
            }
        }

        public static byte[] ZipSingleFile(byte[] data, string entryName="")
        {
            using (var inputStream = new MemoryStream(data))
            {
                return ZipSingleFile(inputStream, entryName);
            }
        }

        public static byte[] ZipSingleFile(Stream stream, string entryName="")
        {
            // An empty name falls back to "0.dat", so callers passing only bytes still get a named
            // entry.
            if (entryName == "")
                entryName = "0.dat";
            using (var outputStream = new MemoryStream())
            {
                // The archive is disposed before ToArray because ZipArchive writes its central
                // directory on dispose; reading the stream earlier would give an incomplete zip.
                using (var archive = new ZipArchive(outputStream, ZipArchiveMode.Create))
                { 
                    var entry = archive.CreateEntry(entryName);
                    using (var entryStream = entry.Open())
                    {
                        // Copies from the stream's current position, so only the part of a stream
                        // not yet read ends up in the entry.
                        stream.CopyTo(entryStream);
                    }
                }

                return outputStream.ToArray();
            }
        }

        public static byte[] UnzipSingleFile(byte[] data)
        {
            using (var inputStream = new MemoryStream(data))
            {
                return UnzipSingleFile(inputStream);
            }
        }

        public static byte[] UnzipSingleFile(Stream stream)
        {
            // This ZipArchive constructor disposes the stream it wraps, so the caller's stream is
            // closed when the method returns.
            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                using (var outputStream = new MemoryStream())
                {
                    // Zero entries throw, and so does more than one, such as an archive that
                    // ZipByteArrays built from two files.
                    if (archive.Entries.Count != 1)
                    {
                        throw new InvalidOperationException("Invalid compressed archive received on socket.");
                    }

                    ZipArchiveEntry entry = archive.Entries[0];
                    using (var entryStream = entry.Open())
                    {
                        entryStream.CopyTo(outputStream);
                        return outputStream.ToArray();
                    }
                }
            }
        }

        public static void UnzipToDirectory(byte[] data, string directory)
        {
            using (var archiveStream = new MemoryStream(data))
            using (var archive = new ZipArchive(archiveStream, ZipArchiveMode.Read))
            {
                foreach (var entry in archive.Entries)
                {
                    // Entry names that end in a slash or a backslash are treated as folders, which
                    // are only created.
                    if (entry.FullName.EndsWith(@"/") || entry.FullName.EndsWith(@"\"))
                        Directory.CreateDirectory(GetEntryPath(directory, entry.FullName));
                    else
                    {
                        var path = GetEntryPath(directory, entry.FullName);
                        // Parent folders are created first because File.WriteAllBytes does not
                        // create missing folders.
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                        using (Stream x = entry.Open())
                        {
                            using (MemoryStream tfile = new MemoryStream())
                            {
                                x.CopyTo(tfile);
                                tfile.Position = 0;
                                File.WriteAllBytes(path, tfile.ToArray());
                            }
                        }
                    }
                }

                return;
            }
        }

        private static string GetEntryPath(string directory, string entryName)
        {
            // The joined path and the base, which gets a trailing separator, are both resolved,
            // and the joined path must start with the base. An entry such as "..\x.txt" resolves
            // outside the base and throws before anything is written. The trailing separator stops
            // a sibling folder like "data2" from passing as inside "data". The check uses ordinal
            // comparison, so it is case-sensitive.
            var path = directory + @"\" + entryName;
            var fullBase = Path.GetFullPath(directory + @"\");
            if (!Path.GetFullPath(path).StartsWith(fullBase, StringComparison.Ordinal))
            {
                throw new InvalidOperationException("Archive entry is outside the target directory: " + entryName);
            }

            return path;
        }

        /// <summary>
        /// Every entry is read fully into memory and returned in a finished list, so the caller can
        /// enumerate it after the archive is disposed.
        /// </summary>
        public static IEnumerable<(string, byte[])> UnzipToByteArrays(byte[] data)
        {
            using (var archiveStream = new MemoryStream(data))
            using (var archive = new ZipArchive(archiveStream, ZipArchiveMode.Read))
            {
                var list = new List<(string, byte[])>();
                var filenames = new List<string>();
                foreach (var entry in archive.Entries)
                {
                    using (Stream x = entry.Open())
                    {
                        using (var stream = new MemoryStream())
                        {
                            x.CopyTo(stream);
                            var array = stream.ToArray();
                            filenames.Add(entry.Name);
                            // The pair carries entry.Name, the last path segment only, so entries
                            // in different folders can share a name, and a folder entry gives an
                            // empty name and empty content.
                            list.Add((entry.Name, array));
                        }
                    }
                }

                return list;
            }
        }

        public static byte[] ZipByteArrays(IEnumerable<byte[]> byteArrays, IEnumerable<string> filenames)
        {
            // Names and contents are paired by position, and each sequence is enumerated twice,
            // once by Count and once by ToArray.
            if (byteArrays.Count() != filenames.Count())
            {
                throw new ArgumentException("The byte array count and the filename count must be equal");
            }

            var byteArrays2 = byteArrays.ToArray();
            var filenames2 = filenames.ToArray();

            using (var outputStream = new MemoryStream())
            {
                // Disposing the archive before ToArray completes the zip, just as in
                // ZipSingleFile.
                using (var archive = new ZipArchive(outputStream, ZipArchiveMode.Create))
                {
                    for (var i = 0; i < byteArrays2.Length; i++)
                    {
                        var file = archive.CreateEntry(filenames2[i]);
                        using (var ms = new MemoryStream(byteArrays2[i]))
                        {
                            using (var entryStream = file.Open())
                            {
                                ms.CopyTo(entryStream);
                            }
                        }
                    }
                }

                return outputStream.ToArray();
            }
        }

        /// <summary>
        /// A stream that cannot be opened as an archive makes the constructor throw, and that error
        /// is written to Trace and reported as false. A valid archive with no entries also gives
        /// false.
        /// </summary>
        public static bool IsZipFile(Stream stream)
        {
            try
            {
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read))
                {
                    using (var ms = new MemoryStream())
                    {
                        return archive.Entries.Count > 0;
                    }
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.Message);
                return false;
            }
        }
    }
}
