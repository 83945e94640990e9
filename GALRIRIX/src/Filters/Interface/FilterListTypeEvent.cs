using System;


namespace GALRIRIX.Filters.Interface
{
    /// <summary>
    /// Renamed from enum to class because In VB6 client is used .Net assembly.
    /// In .Net enum is some like VB6 DLL Type. In VB6 string constants not support,
    /// and we must use an additional enums for VB6 client.
    /// So changed enum to class and used string constants.
    /// </summary>
    public sealed class FilterListTypeEvent
    {
        public const string Add = "Add"; //Добавление в список
        public const string Del = "Del"; //Удаление из списка

        public FilterListTypeEvent() { }
    }

    /// <summary>
    /// Аргументы необходимые для передачи в событие ListChanged
    /// от класса FilterList 
    /// </summary>
    public class FilterListEventArgs: EventArgs
    {
        private string _listTypeEvent;
        private object _key = null;

        public FilterListEventArgs(object key, string listTypeEvent)
        {
            _key = key;
            _listTypeEvent = listTypeEvent;
        }

        // Key фильтра
        public object Key { get { return _key; } }
        // Событие произошедшее в списке
        public string FilterListTypeEvent { get { return _listTypeEvent;} }
    }
}
