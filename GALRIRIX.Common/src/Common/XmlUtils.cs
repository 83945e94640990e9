/*
 * Adds a named child element to a parent, holding either parsed markup or escaped text.
 */
using System.Xml;

namespace GALRIRIX.Common {
	public class XmlUtils {
		public static void AppendXmlNode( XmlDocument xmldom, XmlElement element, string name, string value ) {
			XmlElement tmp = xmldom.CreateElement( name );
			// InnerXml parses value as markup, so malformed input throws XmlException.
			tmp.InnerXml = value;
			element.AppendChild( tmp );
		}
		public static void AppendTextNode( XmlDocument xmldom, XmlElement element, string name, string value ) {
			XmlElement tmp = xmldom.CreateElement( name );
			tmp.InnerText = value;
			element.AppendChild( tmp );
		}
	}
}
