/*
 * Holds the window placement, drawing options, envelope size, saved addresses and line-up mode as
 * one shared instance stored under a per-user registry key. GetInstance creates the instance on
 * first use, and the constructor builds the key path and loads the values at once, so the fields
 * are filled before any caller reads them. SaveSettings writes every field back and creates the
 * key if it is missing. LoadSettings falls back to ResetDefaults when the key is missing and to
 * per-value defaults when single values are absent.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;


namespace Dialogs
{
    internal class EnvelopeSettings
    {
        protected string registryKeyPath;
        /// <summary>
        /// Set only by ResetDefaults, when no registry key existed at load time.
        /// </summary>
        protected bool usingDefaults;

        internal int windowWidth;
        internal int windowHeight;
        internal int windowLeft;
        internal int windowTop;
        internal bool windowMaximized;

        internal bool drawFrames;
        internal bool drawBigDigits;
        internal PrintEnvelope.PrintEnvelope.EnvelopeSize envelopeSize;
        internal string toName;
        internal string toAddr;
        internal string toIndex;
        internal string fromName;
        internal string fromAddr;
        internal string fromIndex;

        internal LineUpMode lineUpMode;

        private static EnvelopeSettings instance;

        /// <summary>
        /// Creates the shared instance lazily; later calls return it with whatever values were last
        /// loaded or changed.
        /// </summary>
        internal static EnvelopeSettings GetInstance()
        {
            if (instance == null) instance = new EnvelopeSettings();
            return instance;
        }

        public EnvelopeSettings()
        {
            StringBuilder keyPath = new StringBuilder();
            // Gives HKEY_CURRENT_USER\SOFTWARE\<company>\<product>\1.0\PrintEnvelope\, with
            // company and product taken from the application's assembly attributes.
            keyPath.Append("SOFTWARE\\").Append(Application.CompanyName);
            keyPath.Append("\\").Append(Application.ProductName).Append("\\1.0\\").Append("PrintEnvelope").Append("\\");

            registryKeyPath = keyPath.ToString();
            this.LoadSettings();
        }

        internal string AppRegistryKey
        {
            get { return registryKeyPath;}
            set { registryKeyPath = value; }
        }

        internal void SaveSettings()
        {
            // Opened writable; a missing key is created, so the first save after defaults works.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryKeyPath, true);
            if (key == null)
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(registryKeyPath);

            key.SetValue("WindowWidth", windowWidth);
            key.SetValue("WindowHeight", windowHeight);
            key.SetValue("WindowLeft", windowLeft);
            key.SetValue("WindowTop", windowTop);
            // Booleans are stored in their text form and read back by Convert.ToBoolean, while the
            // two enums are stored as integers.
            key.SetValue("WindowMaximized", windowMaximized);
            key.SetValue("DrawFrames", drawFrames);
            key.SetValue("DrawBigDigits", drawBigDigits);

            key.SetValue("EnvelopeSize", System.Convert.ToInt32(envelopeSize));
            key.SetValue("ToName", toName);
            key.SetValue("ToAddr", toAddr);
            key.SetValue("ToIndex", toIndex);
            key.SetValue("FromName", fromName);
            key.SetValue("FromAddr", fromAddr);
            key.SetValue("FromIndex", fromIndex);

            key.SetValue("LineUpMode", System.Convert.ToInt32(lineUpMode));
            key.Close();
		}
        internal void LoadSettings()
        {
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryKeyPath, false);
            if (key == null)
                this.ResetDefaults();
            else
            {
                try
                {
                    // A missing value falls back to the same default that ResetDefaults uses; a
                    // value that cannot be converted throws after the key is closed in finally.
                    windowWidth = System.Convert.ToInt32(key.GetValue("WindowWidth", 800));
                    windowHeight = System.Convert.ToInt32(key.GetValue("WindowHeight", 600));
                    windowLeft = System.Convert.ToInt32(key.GetValue("WindowLeft", 0));
                    windowTop = System.Convert.ToInt32(key.GetValue("WindowTop", 0));
                    windowMaximized = System.Convert.ToBoolean(key.GetValue("WindowMaximized", false));
                    drawFrames = System.Convert.ToBoolean(key.GetValue("DrawFrames", true));
                    drawBigDigits = System.Convert.ToBoolean(key.GetValue("DrawBigDigits", true));
                    envelopeSize = (PrintEnvelope.PrintEnvelope.EnvelopeSize)System.Convert.ToInt32(key.GetValue("EnvelopeSize", PrintEnvelope.PrintEnvelope.EnvelopeSize.EnvelopeE65));
                    toName = System.Convert.ToString(key.GetValue("ToName", ""));
                    toAddr = System.Convert.ToString(key.GetValue("ToAddr", ""));
                    toIndex = System.Convert.ToString(key.GetValue("ToIndex", ""));
                    fromName = System.Convert.ToString(key.GetValue("FromName", ""));
                    fromAddr = System.Convert.ToString(key.GetValue("FromAddr", ""));
                    fromIndex = System.Convert.ToString(key.GetValue("FromIndex", ""));

                    // An integer saved by SaveSettings unboxes straight into the enum, whose
                    // underlying type is int, and the fallback is already a boxed LineUpMode.
                    lineUpMode = (LineUpMode)key.GetValue("LineUpMode", LineUpMode.ModeUpLeft);
                }
                finally
                {
                    key.Close();
                }
            }
        }
        protected void ResetDefaults()
        {
            usingDefaults = true;

            windowWidth = 800;
            windowHeight = 600;
            windowLeft = 0;
            windowTop = 0;
            windowMaximized = false;
            drawFrames = true;
            drawBigDigits = true;
            envelopeSize = PrintEnvelope.PrintEnvelope.EnvelopeSize.EnvelopeE65;
            toName = "";
            toAddr = "";
            toIndex = "";
            fromName = "";
            fromAddr = "";
            fromIndex = "";
            lineUpMode = LineUpMode.ModeUpLeft;
        }

        /// <summary>
        /// Chooses where an envelope sits on a substitute sheet in ApplyPageTransform; stored as 0,
        /// 1 or 2.
        /// </summary>
        internal enum LineUpMode
        {
            ModeUpLeft,
            ModeUpCenter,
            ModeUpRight,
        }
        
    }
}
