/*
 * Process-wide settings for the report library live in one shared instance, backed by a hashtable
 * in which each property reads and writes its own fixed key. The private constructor seeds both
 * boolean modes with false, because unboxing a missing entry to bool would throw. The path
 * properties start unset and read as null until they are assigned. TplCustomDir falls back to
 * TplDir while no custom value is stored.
 */
using System.Collections;

namespace GALRIRIX.ReportLib
{
    public sealed class Config
    {
		// singleton
		public static readonly Config TheInstance = new Config();

		// constants
		private const string _tmpDirKey = "tmp";
		private const string _tplDirKey = "tpl";
		private const string _tplCustomDirKey = "tpl/custom";
		private const string _silenceModeKey = "silence";
		private const string _skeletonModeKey = "skeleton";

		private Hashtable _ht;

		private Config ()
		{
			_ht = new Hashtable();
			SilenceMode = false;
			SkeletonMode = false;
		}

		public string TmpDir
		{
			get { return (string)_ht[_tmpDirKey];  }
			set { _ht[_tmpDirKey] = value; }
		}

		public bool SilenceMode
		{
			get { return (bool)_ht[_silenceModeKey]; }
			set { _ht[_silenceModeKey] = value; }
		}

		public bool SkeletonMode
		{
			get { return (bool)_ht[_skeletonModeKey]; }
			set { _ht[_skeletonModeKey] = value; }
		}

		public string TplDir
		{
			get { return (string)_ht[_tplDirKey]; }
			set { _ht[_tplDirKey] = value; }
		}

		/// <summary>
		/// Gets or sets path to directory that contains custom templates.
		/// Default dir is the same as preset templates
		/// </summary>
		public string TplCustomDir
		{
			get 
			{
				// The check is ContainsKey rather than a null test, so assigning null to
				// TplCustomDir stores the key and the getter then returns null instead of falling
				// back.
				if ( _ht.ContainsKey(_tplCustomDirKey)) 
					return (string)_ht[_tplCustomDirKey];
				else
					return (string)_ht[_tplDirKey];
			}
			set { _ht[_tplCustomDirKey] = value; }
		}

		//== Logging ==
		internal static log4net.ILog Log = log4net.LogManager.GetLogger("ReportLib");
	}
}
