/*
 * Stand-in for the namespace Mvp.Xml.Common.Xsl (Mvp.Xml is not served): two engine files of the
 * report library import it and call nothing from it, so it holds no more than this marker.
 */
namespace Mvp.Xml.Common.Xsl
{
	internal sealed class NamespaceMarker
	{
	}
}
