/*
 * Runs document generation and reports its progress through events. Engines register a step count,
 * call DoStep as they work and poll IsInterrupted for cancellation.
 */
using System;
using System.Windows.Forms;

namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// события для наблюдения за созданием документа
	/// </summary>
	public interface IGenerationController
	{
		// только эти событий не много
		// без GenerationUpdate не обойтись
		// потому что при работе с документом 
		// мы заранее не знаем его размера в строках
		event GenerationEventHandler GenerationInit;
		/// <summary>
		/// Enlarges the progress scale by the event's count when more work is found during
		/// generation.
		/// </summary>
		event GenerationEventHandler GenerationUpdate;
		/// <summary>
		/// Raised for each DoStep; the progress dialog moves its bar forward by one.
		/// </summary>
		event EventHandler GenerationStep;
		/// <summary>
		/// Marks the end of generation; the progress dialog closes with OK when it is raised.
		/// </summary>
		event EventHandler GenerationFinish;

		/// <summary>
		/// 1- запускает критерий прогресса (после этого можно запускать событие Step)
		/// <param name="nsteps">Размер шкалы состояний</param>
		/// </summary>
		void RegisterProcess(int nsteps);

		/// <summary>
		/// обновляет шкалу прогресса
		/// Использовать перед вызовом событий Generation - Step
		/// <param name="nsteps"></param>
		/// </summary>
		void UpdateProcess(int nsteps);

		/// <summary>
		/// определяет - есть ли запрос отмены процесса
		/// <interactiv>важно для остановки из браузера</interactiv>
		/// </summary>
		/// <returns></returns>
		bool IsInterrupted();
		
		void Generate();

		//нехороший метод потому что GenerationController
		// не должен ничего знать о клиентской оболочке
		void Generate(Form parentForm);

		/// <summary>
		/// настоящие (не фейковые представляющие из себя события) запускают событие 
		/// Generation->Step для обновления шкалы генерации 
		/// </summary>
		void DoStep();
	}
}
