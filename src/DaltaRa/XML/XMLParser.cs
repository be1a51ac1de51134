/*
 * Parses XML text into XMLNodes: the returned document node maps the root element's name to a list
 * holding it; each element maps its attributes to "@name", its text to "_text" and each child tag
 * to the list of those children in document order. Text that is not XML gives null.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace DaltaRa.XML{
	public class XMLParser
	{
		public XMLNode Parse(string content)
		{
			XDocument doc;
			try
			{
				doc = XDocument.Parse(content);
			}
			catch (XmlException)
			{
				return null;
			}
			XMLNode document = new XMLNode();
			Add(document, doc.Root);
			return document;
		}

		private static void Add(XMLNode parent, XElement element)
		{
			string tag = element.Name.LocalName;
			XMLNodeList list = parent[tag] as XMLNodeList;
			if (list == null)
			{
				list = new XMLNodeList();
				parent[tag] = list;
			}
			XMLNode node = new XMLNode();
			foreach (XAttribute attribute in element.Attributes())
			{
				node["@" + attribute.Name.LocalName] = attribute.Value;
			}
			string text = string.Concat(element.Nodes().OfType<XText>().Select(t => t.Value));
			if (text.Trim().Length > 0)
			{
				node[XMLNode.XML_TEXT_KEY] = text.Trim();
			}
			foreach (XElement child in element.Elements())
			{
				Add(node, child);
			}
			list.Push(node);
		}
	}
}
