using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Xml;

namespace GALRIRIX.ReportLib
{
	#region Custom Attributes
	/// <summary>
	/// Пользовательский аттрибут элемента.
	/// Семантика: пара вида [<name>, <value>].
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class ElementAttribute : System.Attribute
	{
		internal string Name;
		internal object Value;
		internal object Tag;

		public ElementAttribute ( string name, object ivalue )
		{
			Name = name;
			Value = ivalue;
			Tag = Type.Missing;
		}
	}
	#endregion Custom Attributes

	/// <summary>
	/// Специальная структура элемента <see cref="Element"/>.
	/// Необходима для полной обработки последовательности узлов
	/// XML-документа предметной области в соответствующие элементы
	/// обобщенного документа.
	/// </summary>
	public sealed class Attribute : IAttribute
	{
		#region Properties

		public string Name
		{
			get { return _name; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		#endregion Properties

		#region Member Data
		private string _name;
		private object _value;
		private object _tag;

		#endregion Member Data
		
		#region Ctors
        public Attribute ()
        {
        }

		public Attribute ( string name, object ivalue, object tag )
		{
			_name = name;
			_value = ivalue;
			_tag = tag;
		}
		#endregion Ctors

		public void Eval ( string val )
		{
			if ( val.Trim() != String.Empty )
				Value = val.Trim();
		}

		public XmlElement ConvertToXmlElement ( XmlDocument dom )
		{
			XmlElement node = dom.CreateElement(Name.ToLower());
			Debug.Assert ( Value != null, "attribute " + Name + " can't be null!" );
			node.InnerText = Value.ToString();
			return node;
		}
	}

	/// <summary>
	/// Абстрактный класс, описывающий базовый функционал элементов документа, общий для всех видов
	/// документов.
	/// Одновременно, данный класс является основной мотивацией для реализации описываемого подхода
	/// и базовым классом для концептуально независимых (конкретных) видов элементов документа.
	/// При наследовании и расширении "функциональных элементов" следует переопределять: <see cref="_Eval">.
	/// <p>
	/// Идентификация документа требует обязательной регистрации элемента, наследующего <see cref="Element">.
	/// Работа с регистратором документов <see cref="DocumentFactory"> подразумевает совокупное использование
	/// с фабрикой элементов <see cref="ElementFactory"> (см. соответствующие разделы документации).
	/// </p>
	/// </summary>
	public abstract class Element : IElement
	{
		// name & value
		protected string _name;
		protected string _value = "";
		protected string _desc = "";

		protected ElementKind _kind;

		// атрибуты определяются как внутреннее представление, см: #init()
		protected ArrayList _attrs;
		protected ArrayList _children;
		internal GenerationController _controller;
		
		#region Kind
		public ElementKind Kind
		{
			get { return _kind; }
			set	{_kind = value;	}
		}
		#endregion Kind

		#region "Properties"
		public string Name 
		{
			get { return _name; }
		}

		public string Value 
		{
			get { return _value; }
			set { _value = value; }
		}

		public string Desc 
		{
			get { return _desc; }
		}
		#endregion "Properties"

		#region "Ctors"
		public Element()
		{
			_Init();
		}

		public Element ( string name )
		{
			_name = name;
			_Init();
		}

		public Element ( string name, ElementKind kind )
		{
			_name = name;
			_kind = kind;
			_Init();
		}

		public Element ( string name, ElementKind kind, string desc )
		{
			_name = name;
			_kind = kind;
			_desc = desc;
			_Init();
		}

		/// <summary>
		/// Заполняет хранилище атрибутов
		/// </summary>
		private void _Init()
		{
			_attrs = new ArrayList();
			_children = new ArrayList();
			// создание внутреннего представления аттрибутов: атрибуты принимаются как определенные полями класса,
			// снабженные предопределенным аттрибутом <see cref="ElementAttribute"/>
			const BindingFlags binding = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

			FieldInfo[] Fields = GetType().GetFields(binding);
			foreach ( FieldInfo fi in Fields )
			{
				Object[] attrs = fi.GetCustomAttributes(typeof(ElementAttribute), true);
				
				if ( attrs.Length > 0 && fi.FieldType == typeof(Attribute) )
				{
					ElementAttribute attr = attrs[0] as ElementAttribute;
					fi.SetValue(this, new Attribute ( attr.Name, attr.Value, attr.Tag ) );
					CreateAttribute((IAttribute)fi.GetValue(this));
				}
			}//foreach
		}
		#endregion "Ctors"

		#region "IElement Implementation"
		#region "IAttribute support"

		public bool HasAttributes()
		{
			return _attrs.Count > 0;
		}
		
		public void CreateAttribute ( IAttribute attr )
		{
			_attrs.Add(attr);
		}

		/// <summary>
		/// Создает экземпляр аттрибута и добавляет его в набор аттрибутов элемента.
		/// </summary>
		/// <param name="name">Имя аттрибута (см. синтаксис <see cref="IAttribute"/>); 
		/// предпочтительно строго совпадает (с точностью до регистра) с лексемой из соответствующего
		/// XML-документа предметной области</param>
		/// <param name="tag">Тег аттрибута.</param>
		/// <returns></returns>
		public IAttribute CreateAttribute ( string name, object tag )
		{
			Attribute attr = new Attribute ( name, "", tag );
			CreateAttribute( attr );
			return attr;
		}

		/// <summary>
		/// </summary>
		/// <returns>Список атрибутов</returns>
		public ICollection GetAttributes ()
		{
			return _attrs;
		}
		#endregion IAttribute support

		#region "Child support" 
		public bool HasChildElements()
		{
			return _children.Count > 0;
		}

		/// <summary>
		/// </summary>
		/// <returns>Список вложенных элементов</returns>
		public ICollection GetChildElements()
		{
			return _children;
		}
		
		/// <summary>
		/// Совет: всегда следует переопределять свойство <see cref="Kind"> (устанавливать равным <see cref="Kind"> указанного элемента, т.е.
		/// <blockquote>
		/// <pre>elem.<see cref="GenericElement.Kind"> = this.<see cref="Kind"></pre>
		/// </blockquote>
		/// </summary>
		/// <param name="elem"></param>
		public void AppendChild ( IElement elem )
		{
			_children.Add(elem);
			elem.Kind = Kind;
		}
		#endregion "Child support" 

		#region "Misc Calls"
		public void Eval(object context)
		{
			if (_controller != null && _controller.IsInterrupted())
				return;

			int oldStat = _children.Count;
			_Eval(context);
			int newStat = _children.Count;

			if ( oldStat != newStat && _controller != null )
			{
				if ( _controller.IsInterrupted() )
					return;
				_controller.UpdateProcess(newStat - oldStat);
			}
			if ( HasChildElements() )
				foreach(IElement elem in _children)
			    {
			        elem.Eval(context);
			        if (_controller != null)
			        {
			            if (_controller.IsInterrupted())
			                return;
			            _controller.DoStep();
			        }
			    }
		}

		public XmlElement ConvertToXmlElement(XmlDocument dom)
		{
			XmlElement node = dom.CreateElement(Name.ToLower());
			node.Attributes.Append(dom.CreateAttribute("value"));
			node.Attributes["value"].Value = Value;
			node.Attributes.Append(dom.CreateAttribute("desc"));
			node.Attributes["desc"].Value = Desc;
            foreach (IAttribute attr in _attrs)
                node.AppendChild(attr.ConvertToXmlElement(dom));
			if ( HasChildElements() )
				foreach(IElement elem in _children)
					node.AppendChild(elem.ConvertToXmlElement(dom));
			return node;
		}
		#endregion "Misc Calls"
		#endregion "IElement Implementation"

		#region "Abstract Behaviors"
		/// <summary>
		/// Новый (см. объяснение деста выше) метод манипуляций элементом.
		/// См. примечание у <see cref="Eval">.
		/// </summary>
		/// <param name="context">Контекст документа, по которому вычисляется элемент</param>
		protected abstract void _Eval(object context);
		#endregion "Abstract Behaviors"
	}

	/// <summary>
	/// Фабрика открытых элементов. Сама делегирует управление привязанным конкретной предметной области элементам.
	/// Получает по ключу широкий интерфейс <see cref="IElement">, использовать который следует, когда требуется
	/// независимость от предметной области. В узком контексте предметной области элементы можно создавать как
	/// напрямую (с помощью <see cref="System.Activator.CreateInstance">), так и посредством собственной фабрики
	/// (с помощью <see cref="ElementFactory.Produce">).
	/// 
	/// Предметно-зависимый элемент должен быть зарегистрирован в фабрике (<see cref="ElementFactory.Register">)
	/// Возможна регистрация как в конструкторах соответствующих классов (статические инициализаторы), так и 
	/// явным образом извне.
	/// </summary>
	public sealed class ElementFactory : IElementFactory
	{
		// Singleton
		public static readonly ElementFactory TheInstance = new ElementFactory();

		// таблица элементов
		private Hashtable _elements;

		private ElementFactory()
		{
			_elements = new Hashtable();
		}

		/// <summary>
		/// Регистрация в фабрике элемента
		/// </summary>
		/// <param name="key">Ключ элемента; требование к ключу: внутренняя регистрация преобразует его к
		/// нижнему регистру; соответствительно, несоответствие регистров в зарегистрированном ключе и
		/// присвоенном при конструировании не является определяющим.
		/// </param>
		/// <param name="elementType">Класс элемента, реализующий интерфейс <see cref="IElement"> с
		/// с обязательным конструктором, принимающим параметр ключа <see cref="ElementFactory.Produce">
		/// </param>
		/// <exception cref="ArgumentNullException"> </exception> 
		public void Register( string key, Type elementType )
		{
			_elements[key.ToLower()] = elementType;
		}

		/// <summary>
		/// Конструирование элемента по ключу
		/// </summary>
		/// <returns>Экземпляр класса элемента, ассоциированного с данным ключом;
		/// 		если ключ не известен, выбрасывается <see cref="ArgumentNullException">
		/// </returns>
		public IElement Produce( string key )
		{
			return ((IElement)Activator.CreateInstance((Type)_elements[key.ToLower()]));
		}
	}
}
