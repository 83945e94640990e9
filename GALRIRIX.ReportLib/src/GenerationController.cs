using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace GALRIRIX.ReportLib
{
	public class GenerationController : IGenerationController
	{
		public event GenerationEventHandler GenerationInit;
		public event GenerationEventHandler GenerationUpdate;
		public event EventHandler GenerationStep;
		public event EventHandler GenerationFinish;

		//-- required dependencies --
		protected IDocument _document;
		protected IGenerationEngine _engine;
		protected ArrayList _invisibleElements;	// hidden from user
		protected ArrayList _visibleElements;	// controlled by user

		//-- internal states --
		protected bool _editing = false;
		protected volatile State _state = State.READY;
		protected volatile Exception _threadException = null;
		protected int _genSteps = 0;

		public GenerationController ( IDocument doc, bool editing )
		{
			_Reset();

			_document = doc;
			_editing = editing;
			_engine = EngineFactory.TheInstance.Produce(_document.Engine);

			_invisibleElements = new ArrayList();
			_visibleElements = new ArrayList();

			foreach ( IElement e in _document.GetElements() )
			{
			    switch (e.Kind)
			    {
			        case ElementKind.AUTO:        // treat as auto
			            _invisibleElements.Add(e);
			            ((Element) e)._controller = this;
			            break;
			        default:                      // treat as user-controlled
			            _visibleElements.Add(e);
			            break;
			    }
			}
			if ( _editing )
				_PrepareDocumentElements(false);
		}

		/// <summary>
		/// Step of beforehand elements processing.
		/// Each step sets value delay, which value depend from result of elements processing.
		/// It's correspond real process, but give to user impression that delay has some physical determenation.
		/// If elements can't determine delay with enough persistance, they should generate gaps only on DoStep().
		/// </summary>
		public void RegisterProcess ( int nsteps )
		{
			Debug.Assert(nsteps >= 0, "Constraint: nsteps >= 0");
			
			if ( _state == State.READY ) 
				_genSteps += nsteps;
			else
				throw new ApplicationException("Can't register process: generation already started");
		}

		public void UpdateProcess ( int nsteps )
		{
			Debug.Assert(nsteps >= 0, "Constraint: nsteps >= 0");

			if ( _state == State.GENERATING ) 
			{
				_genSteps += nsteps;
				if ( GenerationUpdate != null )
					GenerationUpdate(this, new GenerationEventArgs(nsteps) );
			}
			else
				throw new ApplicationException("Can't update process: generation not started");
		}

		public bool IsInterrupted()
		{
			return _state == State.INTERRUPTED;
		}

		
		/// <summary>
		/// Step of real process. Fire generation event, that initiate progress gap.
		/// Define inside elements generate(). Make some gaps only there.
		/// </summary>
		public void DoStep ()
		{
			if ( _state == State.GENERATING )
			{
				Trace.WriteLine("GenerationController: step throw generation");
				if ( GenerationStep != null )
					GenerationStep(this, EventArgs.Empty);
			}
			else
				throw new ApplicationException("Can't do step: generation not started");
		}

		#region "Implementation"

		protected enum State { READY, GENERATING, INTERRUPTED }

		protected void _Reset ()
		{
			_genSteps = 0;
			_state = State.READY;
			RegisterProcess(0);
		}

		protected void _Start()
		{
			if ( _state == State.READY )
			{
				Trace.WriteLine("GenerationController: start generation ...");
				_state = State.GENERATING;
				if ( GenerationInit != null )
					GenerationInit(this, new GenerationEventArgs(_genSteps));
			}
			else
				throw new ApplicationException("Can't start: generation already started");
		}

		protected void _Finish()
		{
			if ( (_state == State.GENERATING) || (_state == State.INTERRUPTED) )
			{
				Trace.WriteLine("GenerationController: finish generation");
				_Reset();
				if ( GenerationFinish != null )
					GenerationFinish(this, EventArgs.Empty);
			}
			else
				throw new ApplicationException("Can't finish: generation not started");
		}

		// a generation that its thread has already finished (state reset to READY) has nothing left to abort
		protected void _Abort()
		{
			if ( _state == State.GENERATING )
				_state = State.INTERRUPTED;
			else if ( _state != State.READY )
				throw new ApplicationException("Can't abort: generation not started");
		}

		protected void _PrepareDocumentElements(bool showProgress)
		{
			Trace.WriteLine("GenerationController: eval visible document parameters ...");
			_EvalElements(_visibleElements, showProgress);
		}

		protected void _EvalHiddenElements(bool showProgress)
		{
			Trace.WriteLine("GenerationController: eval invisible document parameters ...");
			_EvalElements(_invisibleElements, showProgress);
		}

		protected void _EvalElements(ICollection elems, bool showProgress)
		{
			foreach ( IElement e in elems )
			{
				if ( IsInterrupted() )
					return;

				if ( showProgress )
					DoStep();
				e.Eval(_document.Context);
			}
		}

		#endregion "Implementation"

		//-- Generation --

		// без компонента на вход:
		public void Generate()
		{
			Generate(null);
		}

		public void Generate( Form parentForm )
		{
			_Reset();
			_threadException = null;

			RegisterProcess(_invisibleElements.Count);
			if ( ! _editing )
                RegisterProcess(_visibleElements.Count);

			_engine.Initialize(_document, this);

			// create generation window
			Form generationWindow = new GenerationView(this);

			// dispatch thread
			Thread genThread = new Thread(new ThreadStart(_Generate));
			genThread.Start();

			// launch the modal window to monitor the processes
			if ( ! Config.TheInstance.SilenceMode )
			{
				DialogResult result = DialogResult.Cancel;
				if ( parentForm != null )
					result = generationWindow.ShowDialog(parentForm);
				else
				{
					generationWindow.StartPosition = FormStartPosition.CenterScreen;
					result = generationWindow.ShowDialog();
				}
				if ( result == DialogResult.Cancel )
					if ( genThread.IsAlive )
						_Abort();

			}
			genThread.Join();
			generationWindow.Dispose();
			if ( _threadException != null )
				throw new ApplicationException("Exception in generating thread", _threadException);
			_Reset();
		}

		/// <summary>
		/// Consistently call in generating thread: _Start(), _EvalHiddenElements(), _engine.Generate() and _Finish()
		/// </summary>
		protected void _Generate ()
		{
		    try
		    {
		        _Start();
		        lock (_document)
		        {
		            if (IsInterrupted())
		                return;
		            if (!_editing)
		                _PrepareDocumentElements(true);
		            if (IsInterrupted())
		                return;
		            _EvalHiddenElements(true);
		            if (IsInterrupted())
		                return;
		            _engine.Generate();
		            if (IsInterrupted())
		                return;
		            DoStep(); // ending step
		        }
		    }
		    catch (Exception e)
		    {
		        _threadException = e;
		        Config.Log.Error("Error in generating thread", e);
		    }
		    finally
		    {
		        _Finish();
		    }
		}
	}
}
