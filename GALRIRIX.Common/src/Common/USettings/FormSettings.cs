/*
 * Saves a window's size, position and state as text values on a settings item named in the
 * constructor. Getters parse the text SafeProperty returns, and setters store ToString().
 */
using System;
using System.Windows.Forms;

namespace GALRIRIX.Common.USettings
{
	public class FormSettings: BaseItemSettings
	{
		public int Height 
		{
			get {return int.Parse(this.SafeProperty("Height","0","0",true));}
			set {SafeProperty("Height","0",value.ToString(),false);}
		}

		public int Width
		{
			get {return int.Parse(this.SafeProperty("Width","0","0",true));}
			set {SafeProperty("Width","0",value.ToString(),false);}
		}
		
		public int XPos
		{
			get {return int.Parse(this.SafeProperty("XPos","0","0",true));}
			set {SafeProperty("XPos","0",value.ToString(),false);}
		}
		
		public int YPos
		{
			get {return int.Parse(this.SafeProperty("YPos","0","0",true));}
			set {SafeProperty("YPos","0",value.ToString(),false);}
		}
		
		public FormWindowState WindowState
		{
			// The default "0" is a numeric string that Enum.Parse accepts, giving
			// FormWindowState.Normal; stored values are member names such as "Maximized".
			get {return (FormWindowState)Enum.Parse(typeof(FormWindowState),this.SafeProperty("WindowState","0","0",true));}
			set {SafeProperty("WindowState","0",value.ToString(),false);}
		}
		
		public FormSettings(string name)
		{
			Name = name;
		}
	}
}
