/// <summary>
/// Holds four unsigned 32-bit values, A through D, in one struct.
/// </summary>
internal struct ABCDStruct
{
	public uint A;
	public uint B;
	public uint C;
	public uint D;
}
