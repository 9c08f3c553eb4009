namespace Analytic.Engine {
  using System;

  /// <summary>
  /// A class for creating and decoding a Message.
  /// </summary>
  public abstract class AbstractMsg {

    /// <summary>
    /// Kind of message (Type). Each type can be provided (configured) with a different encoder/decoder.
    /// </summary>
    public MsgType Type { get; set; }

    /// <summary>
    /// Counter set / incremented by messaging system.
    /// </summary>
    public uint ResendCounter { get; set; }

    /// <summary>
    /// True if message can be resent. We check this flag before re-sending.
    /// </summary>
    public bool CanResend { get; set; } = true;

    /// <summary>
    /// AbstractMsg
    /// </summary>
    protected AbstractMsg() { }

    /// <summary>
    /// Create a new message based on given type using a factory.
    /// </summary>
    /// <param name="type">Type of log message</param>
    /// <returns>Encoded message</returns>
    public static AbstractMsg CreateMessage(MsgType type)
    {
      if (type == MsgType.Standard)
        return new Msg();
      
      throw new ArgumentException("MsgType not supported");
    }

    /// <summary>
    /// Calculate the encoded length from the header and payload.
    /// </summary>
    /// <returns></returns>
    internal abstract int GetEncodeLength();

    /// <summary>
    /// Encode this message into a byte buffer instance.
    /// </summary>
    /// <param name="buffer">Pre-allocated instance of message buffer.</param>
    /// <param name="offset">Offset within buffer to begin writing</param>
    /// <returns>True if successfully encoded, otherwise false on any error</returns>
    internal abstract bool Encode(byte[] buffer, int offset);

    /// <summary>
    /// Decode the header from the given message buffer and prepare to receive the data.
    /// </summary>
    /// <param name="buffer">Message buffer that contains the decoded header, otherwise false</param>
    /// <param name="offset">Offset in buffer to start parsing header</param>
    internal abstract void DecodeHeader(byte[] buffer, int offset);

    /// <summary>
    /// Parse the remote message data (all of the user provided information sent to the client)
    /// </summary>
    /// <param name="buffer">Message buffer that contains the decoded header and data, otherwise false</param>
    /// <param name="offset">Offset in buffer to start parsing data</param>
    internal abstract void DecodeData(byte[] buffer, int offset);

    /// <summary>
    /// Length of the header (in bytes)
    /// </summary>
    /// <returns></returns>
    internal abstract int GetHeaderLength();
  }
}
