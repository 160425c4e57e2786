/*
 * Two 32-bit integers laid out in sequence to match a native point structure, with implicit
 * conversions to and from System.Drawing.Point so either form can be passed.
 */
using System;
using System.Runtime.InteropServices;

namespace DupInOut.Classes.IconsHelper
{
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public System.Int32 X;
        public System.Int32 Y;
        public POINT(System.Int32 x, System.Int32 y) { X = x; Y = y; }
        public POINT(System.Drawing.Point pt) : this(pt.X, pt.Y) { }
        public static implicit operator System.Drawing.Point(POINT p)
        {
            return new System.Drawing.Point(p.X, p.Y);
        }
        public static implicit operator POINT(System.Drawing.Point p)
        {
            return new POINT(p.X, p.Y);
        }
    }
}
