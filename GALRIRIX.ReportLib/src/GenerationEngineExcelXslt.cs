namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// Generation engine that renders the document to html via XSLT and opens it in Excel.
	/// </summary>
	public partial class GenerationEngineExcelXslt : GenerationEngineBase, IGenerationEngine
	{
	}
}
