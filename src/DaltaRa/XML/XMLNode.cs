/*
 * A parsed XML element stored as a Hashtable that maps names to values or to lists of child nodes.
 * The typed getters share one path walker and give null on a type mismatch.
 */
using System;
using System.Collections;

namespace DaltaRa.XML{
	public class XMLNode : Hashtable
	{	
		public const string XML_TEXT_KEY = "_text";
		
		public XMLNode()
		{
		}
		
		public XMLNodeList GetNodeList(string path)
		{
			return GetObject(path) as XMLNodeList;
		}
		
		public XMLNode GetNode(string path)
		{
			return GetObject(path) as XMLNode;
		}

        public string GetValue(string path)
        {
            return GetObject(path) as string;
        }
		
		/// <summary>
		/// Keys split on '&gt;' alternate names and list indexes. For "Products&gt;0&gt;Product",
		/// "Products" yields a list, "0" selects its first node, and "Product" yields a list that
		/// is returned. A value that is not a list returns at once and ignores any later keys.
		/// </summary>
		private Object GetObject(string path)
		{
			string[] keys = path.Split(new char[]{'>'});
			XMLNode current = this;
			XMLNodeList list = null;
			bool inList = false;
			
            Object result = null;
			
			for ( int i = 0; i < keys.Length; i++ )
			{
				if( inList == true )
				{
					current = (XMLNode)list[int.Parse(keys[i])];
					result = current;
					inList = false;
				}
				else
				{
					result = current[keys[i]];
					
					if ( result is ArrayList )
					{
						list = (XMLNodeList)result;
						inList = true;
						continue;
					}
					
					return result;
				}
			}
			if ( inList == true )
			{
				return list;
			}
			return current;
		}
	}
}
