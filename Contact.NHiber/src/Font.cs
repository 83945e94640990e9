using System;

using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for Font.
	/// </summary>
	[Serializable]
	class Font : IFont
	{
		private System.Guid _fontid;
		private float _size;
		private string _name;

		public Font()
		{
			Size = 0;
			Name = string.Empty;
		}

		public Font(int size, string name)
		{
			Size = size;
			Name = name;
		}

		/// <summary>
		/// Size natural number
		/// </summary>
		public virtual float Size
		{
			get {return _size;}
			set {_size = value;}
		}

		/// <summary>
		/// Name string
		/// </summary>
		public virtual string Name
		{
			get {return _name;}
			set {_name = value;}
		}

		/// <summary>
		/// property mapping for FontId
		/// </summary>
		public virtual System.Guid FontId
		{
			get {return _fontid;}
			set {_fontid = value;}
		}
	}
}
