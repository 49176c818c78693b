/*
 * Four directions in which a graph can be laid out, each named by its start side and end side.
 */
using System.Security.Cryptography;
using SharpDX;

namespace FlareTic.Graph.Model
{
    public enum eGraphOrientation
    {
        TopBottom,
        LeftRight,
        RightLeft,
        BottomTop
    }
}
