/*
 * Loads an image embedded as a resource in the assembly of a given type.
 */
using System.Reflection;
using System.Drawing;
using System;
using System.IO;

namespace GALRIRIX.Common.UI.Helpers {
	public class ImageHelper {
		private ImageHelper() { }
		
		public static Image LoadImageFromResurce( Type t, string name ) {
			Assembly assembly = t.Assembly;
			// The name is resolved under the type's namespace, and a missing resource returns
			// null.
			Stream stream = assembly.GetManifestResourceStream( t, name );
			if( stream == null )
				return null;
			return Image.FromStream( stream );
		}
		
	}
}
