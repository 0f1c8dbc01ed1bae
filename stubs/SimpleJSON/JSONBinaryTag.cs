// Stand-in for SimpleJSON's JSONBinaryTag (beside src/SimpleJSON): the tag byte Serialize writes before each node.
namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class = 2,
		Value = 3
	}
}
