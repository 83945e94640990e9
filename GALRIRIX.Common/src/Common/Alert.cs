/*
 * Shows the application's standard message boxes, each titled with Application.ProductName, and
 * logs errors through log4net. Error logs only when an exception is given and error logging is on,
 * then adds the exception message after a blank line. YesNo and OkCancel return true only for Yes
 * or OK. FatalError calls Error with no owner window, while ShowErrorBox shows the exception in a
 * modal FormError.
 */
using System;
using System.Windows.Forms;
using log4net;
using GALRIRIX.Common.Forms;

namespace GALRIRIX.Common
{
	public sealed class Alert
	{
		private Alert() {}
		
		static ILog log = LogManager.GetLogger(typeof(Alert));

		public static void FatalError(string message, Exception ex)
		{
			Error(null, message, ex);
		}

		public static void Error(IWin32Window owner, string message, Exception ex)
		{
			if(ex != null && log.IsErrorEnabled) {
				log.Error(message,ex);
			}
			MessageBox.Show(owner, message + (ex != null ? "\r\n\r\n" + ex.Message : string.Empty), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		public static void Warning(IWin32Window owner, string message)
		{
			MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public static void Info(IWin32Window owner, string message)
		{
			MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static bool YesNo(IWin32Window owner, string message)
		{
			return MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
		}

		public static bool OkCancel(IWin32Window owner, string message)
		{
			return MessageBox.Show(owner, message, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
		}

		public static void NotImplemented()
		{
			Alert.Info(null,"Данная функциональность еще не реализована.");
		}
		public static void ShowErrorBox(Exception ex)
		{
			FormError f = new FormError(ex);
			f.ShowDialog();
		}

	}
}
