/*
 * An ArrayList of XMLNode used as a stack: Push appends and returns the new count, and Pop takes
 * the last node and throws when the list is empty.
 */
using System.Collections;

namespace DaltaRa.XML{
	public class XMLNodeList : ArrayList
	{
		public XMLNodeList()
		{
		}
		
		public XMLNode Pop()
		{
			XMLNode item = null;
			
			item = (XMLNode)this[Count-1];
			
	        Remove(item);
			
			return item;
		}
		
		public int Push( XMLNode item )
		{
			Add(item);
			return Count;
		}
	}
}
