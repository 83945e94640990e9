/*
 * Stand-in for Mvp.Xml's XIncludingReader (Mvp.Xml is not served): reads the whole document from
 * the given reader and replaces each xi:include element by the document that its href names,
 * resolved against the including document's location, included files being expanded in turn.
 * Only parse="xml" (the default) and href are supported.
 */
using System;
using System.Xml;

namespace Mvp.Xml.XInclude
{
	public class XIncludingReader : XmlNodeReader
	{
		public const string XIncludeNamespace = "http://www.w3.org/2001/XInclude";

		public XIncludingReader(XmlReader reader) : base(Load(reader))
		{
		}

		private static XmlDocument Load(XmlReader reader)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			Expand(doc, doc.BaseURI);
			return doc;
		}

		private static void Expand(XmlDocument doc, string baseUri)
		{
			// the list is live: each include leaves it when it is replaced
			XmlNodeList includes = doc.GetElementsByTagName("include", XIncludeNamespace);
			while (includes.Count > 0)
			{
				XmlElement include = (XmlElement)includes[0];
				Uri href = new Uri(new Uri(baseUri), include.GetAttribute("href"));
				XmlDocument included = new XmlDocument();
				included.Load(href.AbsoluteUri);
				Expand(included, href.AbsoluteUri);
				include.ParentNode.ReplaceChild(doc.ImportNode(included.DocumentElement, true), include);
			}
		}
	}
}
