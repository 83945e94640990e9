namespace GALRIRIX.ReportLib
{
	public abstract class GenerationEngineBase
	{
		protected bool _IsInterrupted()
		{
			if ( _controller.IsInterrupted() )
			{
				_editor.Quit();
				return true;
			} else
				return false;
		}

		protected IDocumentEditor _editor;
		protected IDocument _document;
		protected IGenerationController _controller;
	}
}
