// Stand-in for SimpleJSON's JSONNode base (beside src/SimpleJSON): the members JSONArray and JSONClass override, Escape,
// and Parse, a small parser of JSON text into JSONClass, JSONArray and JSONData nodes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }

		public virtual JSONNode this[string aKey] { get { return null; } set { } }

		public virtual int Count { get { return 0; } }

		public virtual void Add(string aKey, JSONNode aItem)
		{
		}

		public virtual JSONNode Remove(string aKey)
		{
			return null;
		}

		public virtual JSONNode Remove(int aIndex)
		{
			return null;
		}

		public virtual JSONNode Remove(JSONNode aNode)
		{
			return aNode;
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		/// <summary>
		/// A bare node prints as empty text in this stub, where SimpleJSON's base JSONNode prints
		/// the word JSONNode, and ToString(aPrefix) below gives the same empty text.
		/// </summary>
		public override string ToString()
		{
			return "";
		}

		public virtual string ToString(string aPrefix)
		{
			return ToString();
		}

		public virtual void Serialize(BinaryWriter aWriter)
		{
		}

		public static string Escape(string aText)
		{
			StringBuilder result = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': result.Append("\\\\"); break;
					case '\"': result.Append("\\\""); break;
					case '\n': result.Append("\\n"); break;
					case '\r': result.Append("\\r"); break;
					case '\t': result.Append("\\t"); break;
					case '\b': result.Append("\\b"); break;
					case '\f': result.Append("\\f"); break;
					default: result.Append(c); break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Objects become JSONClass, arrays JSONArray, strings quoted JSONData; numbers, true, false
		/// and null stay as their bare text in an unquoted JSONData. Bad text throws FormatException.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode result = ParseValue(aJSON, ref i);
			if (Peek(aJSON, ref i) != '\0')
			{
				throw new FormatException("JSON: unexpected text at " + i);
			}
			return result;
		}

		private static JSONNode ParseValue(string s, ref int i)
		{
			char c = Peek(s, ref i);
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				i++;
				if (Accept(s, ref i, '}'))
				{
					return obj;
				}
				do
				{
					string key = ParseString(s, ref i);
					Expect(s, ref i, ':');
					obj[key] = ParseValue(s, ref i);
				} while (Accept(s, ref i, ','));
				Expect(s, ref i, '}');
				return obj;
			}
			if (c == '[')
			{
				JSONArray array = new JSONArray();
				i++;
				if (Accept(s, ref i, ']'))
				{
					return array;
				}
				do
				{
					array.Add(null, ParseValue(s, ref i));
				} while (Accept(s, ref i, ','));
				Expect(s, ref i, ']');
				return array;
			}
			if (c == '\"')
			{
				return new JSONData(ParseString(s, ref i), true);
			}
			int start = i;
			while (i < s.Length && ",:]}\"{[".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i]))
			{
				i++;
			}
			if (i == start)
			{
				throw new FormatException("JSON: value expected at " + i);
			}
			return new JSONData(s.Substring(start, i - start), false);
		}

		private static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '\"');
			StringBuilder result = new StringBuilder();
			while (i < s.Length && s[i] != '\"')
			{
				char c = s[i++];
				if (c == '\\' && i < s.Length)
				{
					c = s[i++];
					switch (c)
					{
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'u': c = (char)Convert.ToInt32(s.Substring(i, 4), 16); i += 4; break;
					}
				}
				result.Append(c);
			}
			Expect(s, ref i, '\"');
			return result.ToString();
		}

		// Skips white space and returns the next character without taking it, '\0' at the end.
		private static char Peek(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
			return i < s.Length ? s[i] : '\0';
		}

		private static bool Accept(string s, ref int i, char c)
		{
			if (Peek(s, ref i) != c)
			{
				return false;
			}
			i++;
			return true;
		}

		private static void Expect(string s, ref int i, char c)
		{
			if (!Accept(s, ref i, c))
			{
				throw new FormatException("JSON: '" + c + "' expected at " + i);
			}
		}
	}
}
