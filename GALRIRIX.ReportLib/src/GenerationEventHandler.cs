namespace GALRIRIX.ReportLib
{
	/// <summary>
	/// обработчик событий генерации с размером шкалы прогресса
	/// </summary>
	public delegate void GenerationEventHandler(object sender, GenerationEventArgs e);
}
