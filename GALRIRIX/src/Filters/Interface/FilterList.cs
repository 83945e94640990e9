/*
 * Keeps named saved filters in a dictionary indexed by key. ListChanged is raised after each Add
 * or Remove, carrying the key and the Add or Del string. Assigning through the indexer inserts or
 * replaces a value without raising any event.
 */
using System;
using System.Collections;


namespace GALRIRIX.Filters.Interface
{
    public delegate void FilterListEventHandler(object sender, FilterListEventArgs e);

    /// <summary>
    /// Расширение коллекции, приспособленное для работы с фильтрами в списке отчетов
    /// при добавлении и удалении списка фильтров, сообщает об этом событием.
    /// </summary>
    public class FilterList : DictionaryBase
    {
        public event FilterListEventHandler ListChanged;

        public NamedCustomDBFilter this[object key]
        {
            get { return (NamedCustomDBFilter)Dictionary[key]; }
            set { Dictionary[key] = value; }
        }

        public System.Collections.ICollection Keys
        {
            get { return Dictionary.Keys; }
        }

        public System.Collections.ICollection Values
        {
            get { return Dictionary.Values; }
        }

        public void Add(object key, NamedCustomDBFilter value)
        {
            // Dictionary.Add throws on a duplicate key before the event line runs, so listeners
            // hear only about successful inserts.
            Dictionary.Add(key, value);
            FilterListEventChange(key, FilterListTypeEvent.Add);
        }

        public bool Contains(object key)
        {
            return Dictionary.Contains(key);
        }

        public void Remove(object key)
        {
            // Removing an absent key changes nothing in the dictionary but still raises a Del
            // event.
            Dictionary.Remove(key);
            FilterListEventChange(key, FilterListTypeEvent.Del);
        }

        private void FilterListEventChange(object key, string listTypeEvent)
        {
            if (ListChanged != null)
                ListChanged(this, new FilterListEventArgs(key, listTypeEvent));
        }
    }
}
