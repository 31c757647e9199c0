/// <summary>
/// Four vertex indices held as one value, in fields one through four.
/// </summary>
public struct UIVertexIndex
{
	public int one;
	public int two;
	public int three;
	public int four;
}
