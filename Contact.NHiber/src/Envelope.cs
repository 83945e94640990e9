/*
 * Holds the persisted data of an envelope: its identifier, type, name, note and three fonts, used
 * for lines, title and main text. It inherits the print operations of Printeable and is registered
 * with NHibernate in Home.Initialization.
 */
using System;
using GALRIRIX.Common.DataMap;
using Contact.Interface;

namespace Contact.NHiber
{
	/// <summary>
	/// Summary description for Envelope.
	/// </summary>
	[Serializable]
	internal class Envelope : Printeable, IEnvelope 
	{
		private System.Guid _envelopeid;

		/// <summary>
		/// Each envelope gets its own three Font objects, so a new envelope never has a null font
		/// and two envelopes never share one.
		/// </summary>
		public Envelope() 
		{
			_linesfont = new Font();
			_titlefont = new Font();
			_mainfont = new Font();
		}

		public virtual System.Guid EnvelopeId
		{
			get { return _envelopeid; }
			set { _envelopeid = value; }
		}

		public virtual EnvelopeType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public virtual IFont LinesFont
		{
			get { return _linesfont; }
			set { _linesfont = value; }
		}

		public virtual IFont TitleFont
		{
			get { return _titlefont; }
			set { _titlefont = value; }
		}


		public virtual string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public virtual IFont MainFont
		{
			get { return _mainfont; }
			set { _mainfont = value; }
		}

		public virtual string Note
		{
			get { return _note; }
			set { _note = value; }
		}

		private IFont _linesfont;
		private IFont _titlefont;
		private string _name;
		private IFont _mainfont;
		private string _note;
		private EnvelopeType _type;

	}
}
