// Stand-in for SimpleJSON's value node (beside src/SimpleJSON): one string, number, true, false or null from Parse.
using System.IO;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string m_Data;
		private bool m_Quoted;

		public JSONData(string aData, bool aQuoted)
		{
			m_Data = aData;
			m_Quoted = aQuoted;
		}

		public override string ToString()
		{
			return m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data);
		}
	}
}
