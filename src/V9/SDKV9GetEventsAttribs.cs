/*
 * Holds four 16-bit constants, each a distinct single bit, so they can be combined with bitwise
 * OR.
 */
using System;

namespace ZenneRix.V9
{
    public class SDKV9GetEventsAttribs
    {
        public const UInt16 ReadTypeB = 0x8000;
        public const UInt16 ReadPushType = 0x100;
        public const UInt16 ResetIndex = 0x2;
        public const UInt16 ConfirmRead = 0x1;
    }
}
