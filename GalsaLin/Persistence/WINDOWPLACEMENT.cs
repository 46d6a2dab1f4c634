/*
 * Win32 window placement record; sequential layout keeps the declared field order for native
 * interop.
 */
using System;
using System.Runtime.InteropServices;

namespace GalsaLin.Persistence
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }
}
