/*
 * xunit facts drive SDKWrapper through opening and closing lines, pings, controller calls, table
 * writes and reads, and received and transmitted frames. Most tests get a socket line from
 * OpenWithController, which adds controller 5, and close it at the end; Pinned and Copy move bytes
 * to and from the native pointers.
 */
using System;
using System.Runtime.InteropServices;
using Xunit;
using ZenneRix.V9;

namespace ZenneRix.Tests
{
    /// <summary>
    /// One class, so xunit runs these one at a time against the stand-in's shared state.
    /// </summary>
    public class SDKWrapperTests
    {
        const byte Address = 5;

        [Fact]
        public void VersionIsText()
        {
            SDKWrapper.PrintVersion();
            Assert.False(string.IsNullOrEmpty(Marshal.PtrToStringAnsi(SDKWrapper.V9SDKGetVersion())));
        }

        [Fact]
        public void LinesOpenAndClose()
        {
            // One 16-byte unmanaged buffer serves as the key for both keyed opens and is freed
            // once all four have returned.
            System.IntPtr key = Marshal.AllocHGlobal(16);
            int[] ids =
            {
                SDKWrapper.V9SDKCommunicationSocketOpen("localhost", 1001, 500, false),
                SDKWrapper.V9SDKCommunicationSocketOpenWithKey("localhost", 1001, 500, true, key),
                SDKWrapper.V9SDKCommunicationSerialOpen("/dev/ttyS0", 9600, 0, 1, 500),
                SDKWrapper.V9SDKCommunicationSerialOpenWithKey("/dev/ttyS1", 19200, 2, 1, 500, key)
            };
            Marshal.FreeHGlobal(key);
            Assert.All(ids, id => Assert.True(id > 0));
            // A set built from the four ids has four entries only if each open returned a distinct
            // id.
            Assert.Equal(ids.Length, new System.Collections.Generic.HashSet<int>(ids).Count);
            foreach (int id in ids)
            {
                // A line with no controller added is expected to ping 0, and to ping a negative
                // value once it is closed.
                Assert.Equal(0, SDKWrapper.V9SDKPing(id));
                SDKWrapper.V9SDKCommunicationSocketClose(id);
                Assert.True(SDKWrapper.V9SDKPing(id) < 0);
            }
        }

        [Fact]
        public void ControllerAnswers()
        {
            int line = OpenWithController();
            // After one controller is added, the same ping is expected to return 1.
            Assert.Equal(1, SDKWrapper.V9SDKPing(line));
            Assert.Equal(0, SDKWrapper.V9SDKPingProtocolReaders(line, Address));
            Assert.Equal(0, SDKWrapper.V9SDKExecuteFunction(line, Address, 1, (SDKV9Functions)3, 0));
            // 5000000000 is above int.MaxValue (2147483647), so the counter value needs the long
            // parameter.
            Assert.Equal(0, SDKWrapper.V9SDKSetCounter(line, Address, 0, 2, 5000000000L));
            SDKWrapper.V9SDKCommunicationSocketClose(line);
        }

        [Fact]
        public void TableWrittenIsReadBack()
        {
            int line = OpenWithController();
            Assert.Equal(0, Pinned(new byte[] { 1, 2, 3, 4 }, data =>
                SDKWrapper.V9SDKWriteTable(line, Address, SDKV9Table.TABLE_USERS, 10, 4, data)));
            Assert.Equal(4L, SDKWrapper.V9SDKReadTable(line, Address, SDKV9Table.TABLE_USERS, 10, 4));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Copy(SDKWrapper.V9SDKGetReplyData(line), 4));
            // Rewriting two bytes at offset 11 replaces offsets 11 and 12 of the 1, 2, 3, 4 stored
            // at 10 to 13, giving 1, 9, 9, 4.
            Assert.Equal(0, Pinned(new byte[] { 9, 9 }, data =>
                SDKWrapper.V9SDKReWriteTable(line, Address, SDKV9Table.TABLE_USERS, 11, 2, data)));
            Assert.Equal(4L, SDKWrapper.V9SDKReadTable(line, Address, SDKV9Table.TABLE_USERS, 10, 4));
            Assert.Equal(new byte[] { 1, 9, 9, 4 }, Copy(SDKWrapper.V9SDKGetReplyData(line), 4));
            SDKWrapper.V9SDKCommunicationSocketClose(line);
        }

        [Fact]
        public void FramesReachTheCaller()
        {
            int line = OpenWithController();
            // Data set as received is expected to come back unchanged from the reply buffer.
            SDKWrapper.V9SDKSetRecieveData(line, Address, 3, new byte[] { 7, 8, 9 });
            Assert.Equal(new byte[] { 7, 8, 9 }, Copy(SDKWrapper.V9SDKGetReplyData(line), 3));
            Pinned(new byte[] { 4, 5 }, data =>
                SDKWrapper.V9SDKWriteTable(line, Address, SDKV9Table.TABLE_TEXT, 0, 2, data));
            // The text table write is expected to leave its two bytes as the transmit frame.
            int length = SDKWrapper.V9SDKGetTransmitDataLength(line);
            Assert.Equal(2, length);
            Assert.Equal(new byte[] { 4, 5 }, Copy(SDKWrapper.V9SDKGetTransmitData(line), length));
            SDKWrapper.V9SDKCommunicationSocketClose(line);
        }

        /// <summary>
        /// Pinning stops the collector moving the array while the call uses its address; the
        /// finally frees the handle even when the call throws.
        /// </summary>
        static int Pinned(byte[] bytes, Func<System.IntPtr, int> call)
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return call(handle.AddrOfPinnedObject());
            }
            finally
            {
                handle.Free();
            }
        }

        static byte[] Copy(System.IntPtr source, int length)
        {
            byte[] bytes = new byte[length];
            Marshal.Copy(source, bytes, 0, length);
            return bytes;
        }

        static int OpenWithController()
        {
            int line = SDKWrapper.V9SDKCommunicationSocketOpen("localhost", 1001, 500, false);
            Assert.Equal(0, SDKWrapper.V9SDKAddController(line, Address));
            return line;
        }
    }
}
