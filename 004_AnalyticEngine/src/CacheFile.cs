namespace Analytic.Engine {
  using System;
  using System.IO;
  using System.Linq;
  using System.Runtime.CompilerServices;

  /// <summary>
  /// An encrypted file class used to cache transfer data (log date) which must be held in the
  /// event that a connection is down (e.g. mobile signal dead).
  /// File contents are encrypted to prevent someone from altering the contents, which might
  /// cause the system to send altered data. You will still have a history file, but it will
  /// be encrypted.
  /// </summary>
  public class CacheFile {

    // Data

    private static uint[] s_key = new uint[4] { 0x00000000, 0x00000000, 0x00000000, 0x00000000 };
    public bool _isOpen = false;
    private MemoryStream _decryptedStream = null;
    public string _path = "";
    public bool _readMode = true;

    // Public functions

    /// <summary>
    /// CacheFile - default ctor
    /// </summary>
    public CacheFile() { }

    /// <summary>
    /// CacheFile - pass the path to the cache file, log file, etc.
    /// </summary>
    /// <param name="path"></param>
    public CacheFile(string path)
    {
      _path = path;
    }

    /// <summary>
    /// Path to the file
    /// </summary>
    public string FilePath {
      get {
        return _path;
      }
      set {
        _path = value;
      }
    }

    /// <summary>
    /// true if the file is already open for reading or writing.
    /// </summary>
    public bool IsOpen {
      get {
        return _isOpen;
      }
      set {
        _isOpen = value;
      }
    }

    /// <summary>
    /// Open the encrypted file and grab the decrypted plain-text file contents. Returns
    /// the stream where the readMode must be set to true to read and false to create a new file.
    /// If the file does not exist and read mode is true then an exception is thrown.
    /// This might occur if the file was destroyed or removed for some reason.
    /// If the new file has the same name as an existing and the readMode is false then
    /// the contents are deleted and the file is recreated. This might occur if you have
    /// stale cache data from a previous run of the application in the directory.
    /// The file contents are cached decrypted until <code>Close()</code> is called.
    /// When the stream is saved, it is re-encrypted to disk.
    /// </summary>
    /// <param name="readMode">true if we wish to read the file, otherwise false for writing</param>
    /// <returns>Stream to the opened memory buffer decrypted from disk file</returns>
    public Stream Open(bool readMode)
    {
      if (_isOpen)
        throw new Exception("The file is already open.");

      _readMode = readMode;

      if (readMode) {
        // read contents
        if (File.Exists(_path)) {
          var fileStream = new FileStream(_path, FileMode.Open, FileAccess.Read);
          var bytes = new byte[fileStream.Length];
          if (fileStream.Read(bytes, 0, (int)fileStream.Length) != fileStream.Length)
            throw new Exception("The cache file data was incomplete.");
          fileStream.Close();

          // decrypt file and open a memory stream
          var decryptedData = TEAEncryption.DecryptBuffer(bytes, 0, bytes.Length, s_key);
          _decryptedStream = new MemoryStream(decryptedData, writable: true);
        }
        else {
          throw new Exception("The file does not exist.");
        }
      }
      else {
        // create / overwrite file
        _decryptedStream = new MemoryStream();
      }

      _isOpen = true;
      return _decryptedStream;
    }

    /// <summary>
    /// Closes and saves the cache file. If the file was opened for writing (read mode false)
    /// then it is encrypted and saved to the file system. Reads do not save the file since
    /// it will be closed and discarded (no saving data to the FS).
    /// </summary>
    public void Close()
    {
      if (_decryptedStream == null)
        return; // nothing to do

      _decryptedStream.Close();

      if (_readMode == false) {
        // save file contents
        byte[] bytes = _decryptedStream.ToArray();

        // encrypt and save memory buffer (decrypted data) to file
        var encryptedData = TEAEncryption.EncryptBuffer(bytes, 0, bytes.Length, s_key);
        using (var fileStream = new FileStream(_path, FileMode.Create, FileAccess.Write)) {
          fileStream.Write(encryptedData, 0, encryptedData.Length);
        }
      }

      _isOpen = false;
    }
  }
}
