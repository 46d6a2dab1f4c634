/*
 * Two int structs with sequential layout, a point and a rectangle given by its four edges, whose
 * fields stay in declared order for interop and which are marked for serialization.
 */
using System;
using System.Runtime.InteropServices;

namespace GalsaLin.Persistence
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
