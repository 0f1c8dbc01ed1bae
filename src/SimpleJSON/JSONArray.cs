/*
 * Holds a JSON array as an ordered list of child nodes, with the key-based members of the node API
 * mapped onto appends. Reads out of range give a lazy placeholder tied to this array, and
 * Serialize writes a binary form of the whole subtree.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public JSONArray ()
        {
        }

        /// <summary>
        /// Getting an index outside 0 to Count-1 returns a JSONLazyCreator instead of throwing;
        /// setting one appends, so assigning at -1 or at Count adds to the end.
        /// </summary>
        public override JSONNode this[int aIndex] {
            get {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator (this);
                return m_List [aIndex];
            }
            set {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add (value);
                else
                    m_List [aIndex] = value;
            }
        }

        /// <summary>
        /// Keys are ignored: reading gives a lazy placeholder and writing appends.
        /// </summary>
        public override JSONNode this[string aKey] {
            get { return new JSONLazyCreator (this); }
            set { m_List.Add (value); }
        }

        public override int Count {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem){
            m_List.Add (aItem);
        }

        public override JSONNode Remove(int aIndex) {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Returns the given node whether or not it was in the list.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode) {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs {
            get {
                foreach(JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator() {
            foreach(JSONNode N in m_List)
                yield return N;
        }

        public override string ToString() {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                // A length over 2 means an element already follows the opening "[ ", so a
                // separator is needed.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += N.ToString();
            }
            tmp += " ]";
            return tmp;
        }

        public override string ToString(string aPrefix) {
            string tmp = "[ ";
            foreach (JSONNode N in m_List)
            {
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + "   ";
                tmp += N.ToString(aPrefix+"   ");
            }
            tmp += "\n" + aPrefix + "]";
            return tmp;
        }

        /// <summary>
        /// Writes the Array tag byte, then the child count as a 32-bit int, then each child's own
        /// serialization in order.
        /// </summary>
        public override void Serialize (System.IO.BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(m_List.Count);
            for(int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
}
