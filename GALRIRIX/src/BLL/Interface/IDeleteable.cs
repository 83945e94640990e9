namespace GALRIRIX.BLL.Interface
{
    /// <summary>
    /// Интерфейс - объект помеченный на удаление.
    /// </summary>
    public interface IDeleteable
    {
        /// <summary>
        /// Пометить объект на удаление.
        /// </summary>
        void Delete();
    }
}
