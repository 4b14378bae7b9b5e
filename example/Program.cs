/*
 * Opens a socket line, registers controller 1, writes four bytes at offset 0 of its users table,
 * reads that span back and prints the result with the bytes in hex before closing the line.
 */
using System;
using System.Runtime.InteropServices;
using ZenneRix.V9;

namespace ZenneRix.Example
{
    /// <summary>
    /// Opens a line to a controller, writes a few bytes into its users table and reads them back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            const byte address = 1;
            byte[] written = { 0x12, 0x34, 0x56, 0x78 };

            SDKWrapper.PrintVersion();
            int line = SDKWrapper.V9SDKCommunicationSocketOpen("localhost", 1001, 1000, false);
            SDKWrapper.V9SDKAddController(line, address);

            // The write takes an unmanaged pointer, so the bytes go to a global buffer that is
            // freed once the write returns.
            System.IntPtr data = Marshal.AllocHGlobal(written.Length);
            Marshal.Copy(written, 0, data, written.Length);
            SDKWrapper.V9SDKWriteTable(line, address, SDKV9Table.TABLE_USERS, 0, (ulong)written.Length, data);
            Marshal.FreeHGlobal(data);

            long read = SDKWrapper.V9SDKReadTable(line, address, SDKV9Table.TABLE_USERS, 0, (ulong)written.Length);
            MemoryReadResult result = new MemoryReadResult { Result = (int)read };
            if (read > 0)
            {
                result.Data = new byte[read];
                Marshal.Copy(SDKWrapper.V9SDKGetReplyData(line), result.Data, 0, (int)read);
            }
            // Data is null when read is zero or less, so an empty array is printed instead; with
            // four bytes back this prints Result 4: 12-34-56-78.
            Console.WriteLine("Result {0}: {1}", result.Result, BitConverter.ToString(result.Data ?? Array.Empty<byte>()));

            SDKWrapper.V9SDKCommunicationSocketClose(line);
        }
    }
}
