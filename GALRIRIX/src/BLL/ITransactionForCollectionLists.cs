using GALRIRIX.BLL.Interface;

namespace GALRIRIX.BLL
{
    /// <summary>
    /// Транзакция обеспечивающая взаимодействие 
    /// с объектами коллекций.
    /// </summary>
    public interface ITransactionForCollectionLists
    {
        /// <summary>
        /// Зарегистрировать коллекцию в транзакции.
        /// </summary>
        /// <param name="list">Коллекция.</param>
        void RegisterList(BLLList list);
    }
}
