namespace GALRIRIX.ReportLib
{
	public abstract partial class GenerationEngineBase
	{
	}
}
