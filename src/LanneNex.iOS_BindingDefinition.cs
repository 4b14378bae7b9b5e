/*
 * Declares, for the .NET iOS binding generator, the managed surface of an Objective-C class. Each
 * Export attribute names the selector that the generated C# member sends to the native object, and
 * each int result is handed back as the native call returns it. Construction picks one of three
 * transports (socket, serial or virtual), and each has a second overload that also passes an
 * NSData commKey. Most other members take a controller address byte as their first argument.
 */
using Foundation;
using ObjCRuntime;

namespace ZenneRix
{
    /// <summary>
    /// BaseType makes the generated class derive from NSObject, so every instance wraps a native
    /// handle and follows Objective-C reference counting.
    /// </summary>
    [BaseType (typeof(NSObject))]
    interface FentevoCommLineWrapper
    {
        /// <summary>
        /// Members named Constructor that return NativeHandle become C# constructors that call the
        /// named init selector. Overloads are told apart by the count and types of their arguments.
        /// For example, six arguments ending in NSData select the keyed socket initializer, while
        /// six ending in ushort select the plain serial one.
        /// </summary>
        [Export ("initSocketWithId:hostName:port:readTimeout:isSpider:")]
        NativeHandle Constructor (int identifier, string hostName, ushort port, ushort timeout, bool isSpider);

        [Export ("initSocketWithId:hostName:port:readTimeout:isSpider:commKey:")]
        NativeHandle Constructor (int identifier, string hostName, ushort port, ushort timeout, bool isSpider, NSData commKey);

        [Export ("initSerialWithId:portName:baudRate:parity:stopBits:readTimeout:")]
        NativeHandle Constructor (int identifier, string portName, uint baudRate, byte parity, byte stopBits, ushort timeout);

        [Export ("initSerialWithId:portName:baudRate:parity:stopBits:readTimeout:commKey:")]
        NativeHandle Constructor (int identifier, string portName, uint baudRate, byte parity, byte stopBits, ushort timeout, NSData commKey);

        /// <summary>
        /// The virtual form takes only an id and a host name, with no port, timeout or serial
        /// settings.
        /// </summary>
        [Export ("initVirtualWithId:hostName:")]
        NativeHandle Constructor (int identifier, string hostName);

        [Export ("initVirtualWithId:hostName:commKey:")]
        NativeHandle Constructor (int identifier, string hostName, NSData commKey);

        [Export ("addController:")]
        int AddController (byte controllerAddress);

        [Export ("changeControllerAddress:newAddress:onlyInSDK:param:")]
        int ChangeControllerAddress (byte oldAddress, byte newAddress, bool onlyInSDK, byte param);

        [Export ("checkForWakeUp:")]
        int CheckForWakeUp (byte controllerAddress);

        [Export ("clearTable:table:param:")]
        int ClearTable (byte controllerAddress, int table, byte param);

        [Export ("close")]
        void Close ();

        [Export ("dispose")]
        void Dispose ();

        [Export ("executeFunction:reader:funct:param:atr:")]
        int ExecuteFunction (byte controllerAddress, byte reader, int funct, byte param, ushort atr);

        /// <summary>
        /// dataLen is a byte, so it can be at most 255. It is passed separately from data rather
        /// than derived from the NSData length.
        /// </summary>
        [Export ("executeFunction2:reader:funct:param:data:dataLen:atr:")]
        int ExecuteFunction2 (byte controllerAddress, byte reader, int funct, byte param, NSData data, byte dataLen, ushort atr);

        [Export ("executeMacro2:reader:macro2:param:data:dataLen:atr:")]
        int ExecuteMacro2 (byte controllerAddress, byte reader, ushort macro2, byte param, NSData data, byte dataLen, ushort atr);

        [Export ("findCardInTable:card:")]
        int FindCardInTable (byte controllerAddress, uint card);

        [Export ("getId")]
        int GetId ();

        [Export ("getReplyData")]
        NSData GetReplyData ();

        /// <summary>
        /// The Into variants write into a caller-supplied NSMutableData and return an int, while
        /// GetReplyData and GetTransmitData return an NSData instead.
        /// </summary>
        [Export ("getReplyDataInto:")]
        int GetReplyDataInto (NSMutableData buffer);

        [Export ("getTransmitData")]
        NSData GetTransmitData ();

        [Export ("getTransmitDataInto:")]
        int GetTransmitDataInto (NSMutableData buffer);

        [Export ("isConnected")]
        bool IsConnected ();

        [Export ("open")]
        int Open ();

        [Export ("ping")]
        int Ping ();

        [Export ("pingProtocolReaders:")]
        int PingProtocolReaders (byte address);

        /// <summary>
        /// nuint is the platform's native-width unsigned integer (NSUInteger), used here for
        /// offsetAddress, dataLength and tableKey. By contrast, atr is a ushort and param is a
        /// byte.
        /// </summary>
        [Export ("readTable:table:offsetAddress:dataLength:atr:param:")]
        int ReadTable (byte controllerAddress, int table, nuint offsetAddress, nuint dataLength, ushort atr, byte param);

        [Export ("readTable2:table:offsetAddress:dataLength:atr:param:tableKey:")]
        int ReadTable2 (byte controllerAddress, int table, nuint offsetAddress, nuint dataLength, ushort atr, byte param, nuint tableKey);

        [Export ("rewriteTable:table:offsetAddress:dataLength:data:atr:param:")]
        int RewriteTable (byte controllerAddress, int table, nuint offsetAddress, nuint dataLength, NSData data, ushort atr, byte param);

        [Export ("security:subCommand:offsetAddress:dataLength:data:atr:param:")]
        int Security (byte controllerAddress, int subCommand, nuint offsetAddress, nuint dataLength, NSData data, ushort atr, byte param);

        [Export ("sendKeepAlive:")]
        int SendKeepAlive (byte controllerAddress);

        [Export ("setCounter:param:counterId:counterValue:")]
        int SetCounter (byte controllerAddress, byte param, ushort counterId, int counterValue);

        [Export ("setReceiveData:dataLength:data:")]
        int SetReceiveData (byte controllerAddress, nuint dataLength, NSData data);

        /// <summary>
        /// Write returns void, like Close and Dispose, so the caller gets no status code from it.
        /// </summary>
        [Export ("write:")]
        void Write (NSData data);

        [Export ("writeTable:table:offsetAddress:dataLength:data:atr:param:")]
        int WriteTable (byte controllerAddress, int table, nuint offsetAddress, nuint dataLength, NSData data, ushort atr, byte param);

        [Export ("writeTable2:table:offsetAddress:dataLength:data:atr:param:tableKey:")]
        int WriteTable2 (byte controllerAddress, int table, nuint offsetAddress, nuint dataLength, NSData data, ushort atr, byte param, nuint tableKey);
    }
}
