namespace GALRIRIX.Common.DataMap.SqlServer
{
	// Пространство имен, на которое ссылаются фильтры (using); своих классов пока не имеет
	internal sealed class NamespaceMarker {}
}
