namespace GALRIRIX.Filters.Interface
{
    public delegate void OnModify(bool changed);
    public interface IFieldValueEditor
    {
        IFilterItem FilterItem { get; set; }
        FilterItemSpec FilterItemSpec { get; set; }
        event OnModify FilterChanged;

        // Глупый интерфейс для получения высоты контрола
        int ControlHeight { get; }
    }

    /// <summary>
    /// Интерфейс дополнителные информации, интерфейсом ISubFilterItem обрабатываются FilterItemSpec в случае ссылочного типа
    /// дополнительные идентификаторы добавляются к их списку.
    /// </summary>
    public interface ISubFilterItem
    {
       void GetFromParts(System.Collections.ArrayList parts,int i);
    }
}
