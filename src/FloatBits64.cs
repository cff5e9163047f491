using System.Runtime.InteropServices;

/// <summary>
/// A double and its raw bits over the same 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct FloatBits64
{
    [FieldOffset(0)]
    public double m_float;
    [FieldOffset(0)]
    public ulong m_int;
}
