// Stand-in for SimpleJSON's JSONLazyCreator (beside src/SimpleJSON): the empty node a read of a missing entry returns.
namespace SimpleJSON
{
	public class JSONLazyCreator : JSONNode
	{
		public JSONLazyCreator(JSONNode aNode)
		{
		}

		public JSONLazyCreator(JSONNode aNode, string aKey)
		{
		}
	}
}
