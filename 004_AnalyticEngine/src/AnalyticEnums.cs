/*
 * Declares the shared enumerations and the ID interface used across the engine. They cover
 * connection and socket error codes, message kinds and flag bits, the type tags and text encodings
 * for message data, database foreign-key actions, border line flags, and the internal encryption
 * and connection-state values.
 */
using System;

namespace Analytic.Engine
{
    public interface IIDObject
    {
        int ID { get; }
    }

    public enum ConnectionErrors
    {
        NoError = 0,
        LoginFailed = 21000,
        EncryptionFailed = 12998,
        /// <summary>
        /// Takes its value from a constant on SecureSocket rather than a literal, so this member
        /// always follows that class.
        /// </summary>
        CertificateError = SecureSocket.AuthenticationErrorCode,
        AllConnectionFailure = 21001,
        ConnectTimeout = 21002
    }

    public enum ClientSocketErrors
    {
        PeerShutdown= 20000
    }

    public enum MsgType : int
    {
        None = 0,
        Standard = 2
    }

    /// <summary>
    /// Flag bits combine with bitwise OR; for example Status | Reply is 9, and HasFlag tests each
    /// bit separately.
    /// </summary>
    [Flags]
    public enum MsgFlags : int
    {
        None = 0,
        Status = 1,
        Error = 4,
        Reply = 8
    }

    public enum DbForeignKeyAction
    {
        Cascade,
        SetNull,
        None
    }

    /// <summary>
    /// Sides combine as bits, so Top | Left is 5 and all four sides together give 15.
    /// </summary>
    [Flags]
    public enum BorderLines
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    // For backward compatibility, MsgDataType numeric values cannot change
    public enum MsgDataType : byte
    {
        Null = 0,
        Scalar = 1,
        Map = 2,
        Array = 3,
        Binary = 4,
        Stream = 5
    }

    public enum MsgDataEncoding : byte
    {
        ASCII = 0,
        Unicode = 16
    }

    internal enum EncryptAlgorithm
    {
        None = 1,
        AES = 2
    }

    /// <summary>
    /// Values rise from 0 to 6, through the main connection's connect and login steps and then the
    /// status connection's.
    /// </summary>
    internal enum ConnectState
    {
        NotConnected = 0,
        ConnectPending = 1,
        LoginPending = 2,
        MainConnected = 3,
        StatusConnectPending = 4,
        StatusLoginPending = 5,
        StatusConnected = 6
    }
}
