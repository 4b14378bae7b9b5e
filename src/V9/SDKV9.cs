/*
 * Declares managed entry points to a native controller SDK, plus enums whose numbers are passed
 * straight to it. An open call, over a socket or a serial port and with or without a key, returns
 * an int, and the later calls all take an int commLineId plus, mostly, a controller address. Table
 * reads and writes and function execution go through the same line, and reply and transmit buffers
 * are fetched as unmanaged pointers.
 */
using System.Runtime.InteropServices;

namespace ZenneRix.V9
{
    /// <summary>
    /// The values cross the boundary as the enum's underlying int, so they are wire codes. Several
    /// numbers are skipped, for example 17, 26 and 28, so the members must keep their explicit
    /// values and must not be renumbered.
    /// </summary>
    public enum SDKV9Table
    {
        TABLE_USERS = 1,
        TABLE_TIME_INTERVALS = 2,
        TABLE_STRUCTURES = 3,
        TABLE_TIME_RECORDS = 4,
        TABLE_HOLIDAYS = 5,
        TABLE_MACROS = 6,
        TABLE_MASTER = 7,
        TABLE_TEXT = 8,
        TABLE_SYSTEM = 9,
        TABLE_EVENT_MACROS = 10,
        TABLE_KEY_TYPES = 11,
        TABLE_SCREEN_KEYPAD = 12,
        TABLE_APPLICATION = 13,
        TABLE_SCREEN_TEXT = 14,
        TABLE_DATE_TIME = 15,
        TABLE_EXECUTE = 16,
        TABLE_EVENTS = 18,
        TABLE_NAMES = 19,
        TABLE_KEYS = 20,
        TABLE_INTERNAL_M = 21,
        TABLE_RECORDS = 22,
        TABLE_FORMAT_TEXT_BOX = 23,
        TABLE_FINGER_IMAGE = 24,
        TABLE_AUTO_STRUCTURE = 25,
        TABLE_MOBILE = 27,
        TABLE_OFFLINE_CMD = 29,
        TABLE_TEMPERATURE = 30,
        TABLE_HUMIDITY = 31,
        TABLE_BOXTEMPERATURE = 32,
        TABLE_CURRENT = 33,
        TABLE_VOLTAGE = 34,
        TABLE_DYNAMIC = 35,
        TABLE_EXECUTE_MACRO2 = 36,
        TABLE_MOBILE2 = 37,
        TABLE_MACROS2 = 38,
        TABLE_DIRECTORY = 43,
        TABLE_FIRMWARE = 99,
        TABLE_SOUNDS = 128,
        TABLE_PICTURES = 160
    }

    /// <summary>
    /// Each flag variant equals its plain counterpart plus 10: ByteFlag 11, ShortFlag 12 and
    /// LongFlag 14. Nothing in this file uses this enum.
    /// </summary>
    public enum SDKV9TablePropertyTypes
    {
        Byte = 1,
        UShort = 2,
        ULong = 4,
        DataBytes = 5,
        ByteFlag = 11,
        ShortFlag = 12,
        LongFlag = 14
    }

    /// <summary>
    /// Function codes of V9SDKExecuteFunction; they cross as int.
    /// </summary>
    public enum SDKV9Functions
    {
    }

    public static class SDKWrapper
    {
        /// <summary>
        /// The "__Internal" library name makes Mono-style runtimes bind these functions to symbols
        /// linked into the running executable, not to a separately loaded library. No EntryPoint is
        /// given, so each method name must match the exported symbol exactly, and renaming one
        /// breaks its binding.
        /// </summary>
        const string DllName = "__Internal";

        [DllImport(DllName)]
        public static extern void PrintVersion();

        [DllImport(DllName)]
        public static extern System.IntPtr V9SDKGetVersion();

        /// <summary>
        /// The string is marshaled with the default conversion. UnmanagedType.Bool sends spider as
        /// a 4-byte integer, 0 or 1, not as a single byte.
        /// </summary>
        [DllImport(DllName)]
        public static extern int V9SDKCommunicationSocketOpen(
            string hostName,
            ushort port,
            ushort readTimeout,
            [MarshalAs(UnmanagedType.Bool)] bool spider);

        /// <summary>
        /// commKey is a raw pointer, so the caller must keep the memory it points to valid for the
        /// whole call.
        /// </summary>
        [DllImport(DllName)]
        public static extern int V9SDKCommunicationSocketOpenWithKey(
            string hostName,
            ushort port,
            ushort readTimeout,
            [MarshalAs(UnmanagedType.Bool)] bool spider,
            System.IntPtr commKey);

        [DllImport(DllName)]
        public static extern int V9SDKCommunicationSerialOpen(
            string portName,
            uint baudRate,
            byte parity,
            byte stopBits,
            ushort readTimeout);

        [DllImport(DllName)]
        public static extern int V9SDKCommunicationSerialOpenWithKey(
            string portName,
            uint baudRate,
            byte parity,
            byte stopBits,
            ushort readTimeout,
            System.IntPtr commKey);

        [DllImport(DllName)]
        public static extern void V9SDKCommunicationSocketClose(int commLineId);

        [DllImport(DllName)]
        public static extern int V9SDKAddController(int commLineId, byte controllerAddress);

        /// <summary>
        /// Return unmanaged pointers, so the caller copies the bytes itself, for example with
        /// Marshal.Copy; the transmit length comes from V9SDKGetTransmitDataLength.
        /// </summary>
        [DllImport(DllName)]
        public static extern System.IntPtr V9SDKGetReplyData(int commLineId);

        [DllImport(DllName)]
        public static extern System.IntPtr V9SDKGetTransmitData(int commLineId);

        [DllImport(DllName)]
        public static extern int V9SDKGetTransmitDataLength(int commLineId);

        /// <summary>
        /// The byte array is pinned and passed as a pointer only while the call runs. dataLength is
        /// a 64-bit ulong and is not checked against data.Length here.
        /// </summary>
        [DllImport(DllName)]
        public static extern void V9SDKSetRecieveData(int commLineId, uint controllerAddress, ulong dataLength, byte[] data);

        [DllImport(DllName)]
        public static extern int V9SDKPing(int commLineId);

        [DllImport(DllName)]
        public static extern int V9SDKPingProtocolReaders(int commLineId, byte address);

        [DllImport(DllName)]
        public static extern int V9SDKExecuteFunction(int commLineId, byte controllerAddress, byte reader, SDKV9Functions funct, byte param);

        /// <summary>
        /// Unlike the other calls, this one returns a 64-bit long. The optional atr and param are
        /// filled in at the call site, so the native side always receives them, as 0 when they are
        /// omitted.
        /// </summary>
        [DllImport(DllName)]
        public static extern long V9SDKReadTable(
            int commLineId,
            byte controllerAddress,
            SDKV9Table table,
            ulong offsetAddress,
            ulong dataLength,
            ushort atr = 0,
            byte param = 0);

        /// <summary>
        /// data is an unmanaged pointer, so the caller allocates or pins the buffer, for example
        /// with Marshal.AllocHGlobal, and frees it after the call returns. V9SDKReWriteTable below
        /// takes the same arguments.
        /// </summary>
        [DllImport(DllName)]
        public static extern int V9SDKWriteTable(
            int commLineId,
            byte controllerAddress,
            SDKV9Table table,
            ulong offsetAddress,
            ulong dataLength,
            System.IntPtr data,
            ushort atr = 0,
            byte param = 0);

        [DllImport(DllName)]
        public static extern int V9SDKReWriteTable(
            int commLineId,
            byte controllerAddress,
            SDKV9Table table,
            ulong offsetAddress,
            ulong dataLength,
            System.IntPtr data,
            ushort atr = 0,
            byte param = 0);

        /// <summary>
        /// counterValue crosses as a 64-bit signed integer.
        /// </summary>
        [DllImport(DllName)]
        public static extern int V9SDKSetCounter(
            int commLineId, byte controllerAddress, byte param, byte counterId, long counterValue);
    }
}
