using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Runtime.Serialization;
using GALRIRIX;
using System.Runtime.CompilerServices;



namespace GALRIRIX.Common.DataMap
{
	#region базовые классы
	#region Описание структуры таблиц

	[Serializable]
	public abstract class ITableD:ISerializable
	{
		public abstract ITableD Parent{get;}
		public abstract string Name{get;}
		public abstract string LName{get;}
		public abstract string Description{get;}
        public abstract System.Collections.IEnumerable Fields{get;}

		public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

		#region public методы

		/// <summary>
		/// Проверяет, является ли таблица TName основой для текущей таблицы
		/// </summary>
		/// <param name="TName">Имя проверяемой таблицы</param>
		public bool ContainTable(string TName)
		{
			for(ITableD t=this;t!=null;t=t.Parent)
				if(TName==t.Name)
					return true;
			return false;
		}

		/// <summary>
		/// Получает все таблицы из которой состоит текущая таблица
		/// </summary>
		public void GetTables(Hashtable TableNames)
		{
			for(ITableD t=this;t!=null;t=t.Parent)
			{
				if(!TableNames.ContainsKey(t.Name))
					TableNames.Add(t.Name,t.Name);
			}
		}
		#endregion

	}


	/// <summary>
	/// Этот класс содержит описание поля Colum таблицы DBTable.
	/// Это описание включает в себя:
	/// 1. Название поля в БД и соотственно в TABLE DataRow;
	/// 2. имя параметра, тип и размер поля.
	/// </summary>
	[Serializable]
	public class UFieldD:ISerializable
	{
		internal ITableD _table;
		internal UFieldD _next;
		string _SourceColumn;		/// поле таблицы
		string _ParameterName;		/// имя параметра, который необходимо подставить в select при вызове запроса  
		SqlDbType _dbType;
		int _size;

		// Описание параметра
		protected string _Description="";		/// описание

		public UFieldD()
		{
		}

		public UFieldD(TableDList list,string _SourceColumn,SqlDbType _dbType,int _size)
		{
			list.Add(this);
			this._SourceColumn=_SourceColumn;
			_ParameterName="@"+_SourceColumn;
			this._dbType=_dbType;
			this._size=_size;
		}

		public UFieldD(TableDList list,string _SourceColumn,SqlDbType _dbType,int _size,string description)
		{
			list.Add(this);
			this._SourceColumn=_SourceColumn;
			_ParameterName="@"+_SourceColumn;
			this._dbType=_dbType;
			this._size=_size;
			_Description=description;
		}

		public UFieldD(TableDList list,string _SourceColumn,string _ParameterName,SqlDbType _dbType,int _size)
		{
			list.Add(this);
			this._SourceColumn=_SourceColumn;
			this._ParameterName=_ParameterName;
			this._dbType=_dbType;
			this._size=_size;
		}

		#region Свойства

		public string Name
		{
			get{return _SourceColumn;}
		}

		/// <summary>
		/// Полное имя поля с одной точкой разделителем Table.Name
		/// </summary>
		public string FullName
		{
			get{return _table.Name+"."+_SourceColumn;}
		}

		/// <summary>
		/// Имя параметра
		/// </summary>
		public string ParameterName
		{
			get{return _ParameterName;}
		}

		/// <summary>
		/// Описание поля
		/// </summary>
		public string Description
		{
			get{return _Description;}
		}

		/// <summary>
		/// Тип поля
		/// </summary>
		public SqlDbType DbType
		{
			get{return _dbType;}
		}

		/// <summary>
		/// Размер поля
		/// </summary>
		public int Size
		{
			get{return _size;}
		}

		/// <summary>
		/// Создает SQL параметр
		/// </summary>
		public SqlParameter SqlParameter
		{
			get
			{
				return new SqlParameter(_ParameterName,_dbType,_size,_SourceColumn);
			}
		}
		/// <summary>
		/// Строит часть запроса вида _SourceColumn=ParameterName
		/// </summary>
		public void AppendParameterEquation(StringBuilder text)
		{
			text.Append(Name).Append("=").Append(ParameterName);
		}

		/// <summary>
		/// Таблица, которой принадлежит это поле
		/// </summary>
		public ITableD Table { get { return _table; } }

		#endregion

		#region для сериализации

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_SourceColumn",_SourceColumn);		/// поле таблицы
			info.AddValue("_ParameterName",_ParameterName);	/// имя параметра, который необходимо подставить в select при вызове запроса  
			info.AddValue("_dbType",_dbType.ToString());
			info.AddValue("_size",_size.ToString());
			info.AddValue("_Description",_Description);		/// описание
			info.AddValue("_next",_next);
			info.AddValue("_table",_table);
		}

		protected UFieldD(SerializationInfo info, StreamingContext context)
		{
			_SourceColumn=info.GetString("_SourceColumn");		/// поле таблицы
			_ParameterName=info.GetString("_ParameterName");	/// имя параметра, который необходимо подставить в select при вызове запроса  
			_dbType=(SqlDbType)System.Enum.Parse(typeof(SqlDbType),info.GetString("_dbType"));
			_size=info.GetInt32("_size");
			_Description=info.GetString("_Description");		/// описание
			_next=(UFieldD)info.GetValue("_next",typeof(UFieldD));
			_table=(ITableD)info.GetValue("_table",typeof(ITableD));				
		}
		#endregion для сериализации
	}

	/// <summary>
	/// Класс для сканирования набора элементов поля UFieldD
	/// </summary>
	public class FieldDEnumerator : IEnumerator
	{
		private UFieldD _first;
		private UFieldD _current;

		public FieldDEnumerator(UFieldD _first)
		{
			this._first=_first;
			this._current=null;
		}

		#region IEnumerator Members

		public object Current {get {return _current;}}
		public void Reset(){_current=null;}
		public  bool MoveNext()
		{
			_current=(_current==null?_first:_current._next);
			return (_current!=null);
		}
		#endregion
	}

	public class DatabaseDescription
	{
		internal TableDList _first=null;

		public TableDList FindTableByName(string name)
		{
			for(TableDList t=_first;t!=null;t=t._next)
				if(t.Name==name)return t;
			return null;
		}

	}

	/// <summary>
	/// Описывает таблицу
	/// </summary>
	[Serializable]
	public class TableDList:ITableD,IEnumerable
	{
		private UFieldD _first;		// первый элемент списка
		private UFieldD _last;
		private TableDList _parent=null;
		internal TableDList _next;
		private string _ObjectName;
		private string _Name;
		private string _LName;

		#region Конструктор
		public TableDList(DatabaseDescription dbd,TableDList _parent,string _Name,string _LName,string _OName)
		{
			this._Name=_Name;
			this._LName=_LName;
			this._parent=_parent;
			this._ObjectName=_OName;
			_next=dbd._first;
			dbd._first=this;
		}
		#endregion

		/// <summary>
		/// Добаляет поле в список полей таблицы
		/// </summary>
		public void Add(UFieldD map)
		{
			if(_first==null)_first=map;
			map._next=null;
			map._table=this;
			if(_last!=null)_last._next=map;
			_last=map;
		}

		/// <summary>
		/// Добаляет поле в список полей таблицы
		/// </summary>
		public void Add(object obj)
		{
			UFieldD map=(UFieldD)obj;
			if(_first==null)_first=map;
			map._next=null;
			map._table=this;
			if(_last!=null)_last._next=map;
			_last=map;
		}

		#region свойства
		public override ITableD Parent{get{return _parent;}}
		public override string Name{get{return _Name;}}
		public override string Description{get{return _ObjectName;}}
		public override string LName{get{return _LName;}}
		public override IEnumerable Fields{get{return this;}}
		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return new FieldDEnumerator(_first);
		}

		#endregion

		/// <summary>
		/// Находит поле по имени
		/// </summary>
		public UFieldD FindFieldByName(string name)
		{
			foreach(UFieldD field in this)
				if(field.Name==name)return field;
			return null;
		}

		#region для сериализации

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_parent",_parent);
			info.AddValue("_Name",_Name);
			info.AddValue("_LName",_LName);
			info.AddValue("_ObjectName",_ObjectName);
			info.AddValue("_last",_last);
			info.AddValue("_first",_first);
		}

		protected TableDList(SerializationInfo info, StreamingContext context)
		{
			_Name=info.GetString("_Name");
			_LName=info.GetString("_LName");
			_ObjectName=info.GetString("_ObjectName");
			_parent=(TableDList)info.GetValue("_parent",typeof(TableDList));
			_first=(UFieldD)info.GetValue("_first",typeof(UFieldD));
			_last=(UFieldD)info.GetValue("_last",typeof(UFieldD));
		}

		#endregion для сериализации
	}

	/// <summary>
	/// Поля для ключей
	/// </summary>
	[Serializable]
	public class KFieldD:UFieldD
	{
		public KFieldD(TableDList list,string _SourceColumn,SqlDbType _dbType,int _size):base(list,_SourceColumn,_dbType,_size){}

		
		#region Использование Rtti для определения положения элемента в паре
		public static KFieldD FindFirst(IEnumerable e)
		{
			Type TF=typeof(KFieldD);
			foreach(UFieldD _i in e)
			{
				Type TI=_i.GetType();
				if(TI.IsSubclassOf(TF) || TF==TI)
					return (KFieldD)_i;
			}
			return null;
		}
		#endregion


		#region для сериализации

		protected KFieldD(SerializationInfo info, StreamingContext context):base(info,context)
		{
		}
		#endregion для сериализации
	}

	/// <summary>
	/// Гуид
	/// </summary>
	[Serializable]
	public class PKGuidFieldD:KFieldD
	{
		/// <summary>
		/// Создает дочернее поле с guid типом
		/// </summary>
		public PKGuidFieldD(TableDList list,string _SourceColumn):base(list,_SourceColumn,SqlDbType.UniqueIdentifier,16){}



		#region для сериализации

		protected PKGuidFieldD(SerializationInfo info, StreamingContext context):base(info,context)
		{
		}

		#endregion для сериализации
	}

	/// <summary>
	/// Поле для обозначения первичного Guid поля в таблице расширения 
	/// которой необходимо добавить ссылку на другую таблицу
	/// </summary>
	[Serializable]
	public class PFKGuidFieldD:PKGuidFieldD,ForeignKey
	{
		private ITableD link_to=null;

		#region ForeignKey Members

		public ITableD LinkTo{get{return link_to;}}

		#endregion

		/// <summary>
		/// Создает дочернее поле с guid типом
		/// </summary>
		public PFKGuidFieldD(TableDList list,string _SourceColumn,ITableD link_to,string description):base(list,_SourceColumn)
		{
			this._Description=description;
			this.link_to=link_to;
		}


		#region для сериализации
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("link_to",link_to);
			
		}
		protected PFKGuidFieldD(SerializationInfo info, StreamingContext context):base(info,context)
		{
			link_to=(TableDList)info.GetValue("link_to",typeof(TableDList));
		}
		#endregion для сериализации
	}

	/// <summary>
	/// Поле для обозначения внешнего ключа на поле PKGuidFieldD
	/// </summary>
	[Serializable]
	public class FKGuidFieldD:UFieldD,ForeignKey
	{
		private ITableD link_to=null;

		public ITableD LinkTo{get{return link_to;}}

		/// <summary>
		/// Устанавливает связанную с указанным ключом таблицу
		/// </summary>
		public void SetLinkTo(ITableD link_to)
		{
			this.link_to=link_to;
		}
		/// <summary>
		/// Создает внешний ключ на гуиде
		/// </summary>
		public FKGuidFieldD(TableDList list,string _SourceColumn,ITableD link_to,string description):base(list,_SourceColumn,SqlDbType.UniqueIdentifier,16,description)
		{
			this.link_to=link_to;
		}

		#region для сериализации
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("link_to",link_to);
			
		}
		protected FKGuidFieldD(SerializationInfo info, StreamingContext context):base(info,context)
		{
			link_to=(ITableD)info.GetValue("link_to",typeof(ITableD));
		}
		#endregion для сериализации
	}


	/// <summary>
	/// Описывает поля 
	/// </summary>
	[Serializable]
	public class CFieldD:UFieldD
	{
		public CFieldD(TableDList list,string _SourceColumn,SqlDbType _dbType,int _size):base(list,_SourceColumn,_dbType,_size){}

		#region для сериализации

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
		}
		protected CFieldD(SerializationInfo info, StreamingContext context):base(info,context)
		{
		}
		#endregion для сериализации
	}
	#endregion

	#endregion

}
