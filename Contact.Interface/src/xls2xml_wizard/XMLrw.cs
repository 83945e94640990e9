/*
 * Serializes a list of correspondents, natural or legal persons, into the address import wizard's
 * XML file by wrapping the ArrayList in an EconomicMembers root and writing windows-1251 text.
 */
namespace Contact.Interface.xls2xml_wizard
{
	using System.Collections;
	using System.IO;
	using System.Xml.Serialization;

	public class XMLrw
	{
		//Записывает список корреспондентов в XML-файл (windows-1251)
		public static void EcoMembArrayListToXMLFile(ArrayList arr, string fileName)
		{
			EconomicMembers ecMembers = new EconomicMembers();
			ecMembers.arr = arr;
			using (TextWriter w = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(1251)))
			{
				new XmlSerializer(typeof(EconomicMembers)).Serialize(w, ecMembers);
			}
		}
	}
}
