namespace GALRIRIX.BLL.Interface
{
    /// <summary>
    /// Вроде как реализация подтверждающей транзакции.
    /// </summary>
    public interface ITransaction
    {
        /// <summary>
        /// Подтвердить изменения.
        /// </summary>
        void Commit();

        /// <summary>
        /// Отменить изменения.
        /// </summary>
        void Rollback();
    }
}
