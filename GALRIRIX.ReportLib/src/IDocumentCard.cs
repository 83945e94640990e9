/*
 * A card bound to an IDocument through its single method, Bind.
 */
namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// карточка документа, связываемая с IDocument
	/// </summary>
	public interface IDocumentCard
	{
		void Bind(IDocument doc);
	}
}
