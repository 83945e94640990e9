/*
 * Wraps native shell and window calls. It moves a file to the recycle bin, checks a folder for
 * subfolders, opens files by association and brings a top-level window, found by its title, to the
 * front. Each method fills the native structures itself and reduces the outcome to a bool or
 * nothing.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace GALRIRIX.Common
{
	public sealed class WinAPIWrapper
	{
		private WinAPIWrapper() {}

		public static bool DeleteToRecycleBin(string filename)
		{
			WinAPI.SHFILEOPSTRUCT fs = new WinAPI.SHFILEOPSTRUCT();

			fs.hWnd = IntPtr.Zero;
			fs.wFunc = 3; // FO_DELETE
			// SHFileOperation reads pFrom as a list of strings ended by an extra null character,
			// so the appended '\0' closes the list after the single path.
			fs.pFrom = filename+'\0';
			fs.pTo = '\0'.ToString();

			// FOF_ALLOWUNDO sends the file to the recycle bin instead of deleting it outright, and
			// FOF_NOCONFIRMATION suppresses the shell prompt; SHFileOperation returns 0 on
			// success.
			fs.fFlags = 0x0040 | 0x0010; // FOF_ALLOWUNDO | FOF_NOCONFIRMATION
			fs.hNameMappings = IntPtr.Zero;
			fs.lpszProgressTitle = null;

			return WinAPI.SHFileOperation(ref fs) == 0;
		}

		public static bool HasSubfolders(string FolderName)
		{
			WinAPI.WIN32_FIND_DATA findData = new WinAPI.WIN32_FIND_DATA();
			IntPtr findHandle = WinAPI.FindFirstFile( Path.Combine(FolderName,"*.*"), out findData );

			// A failed search returns INVALID_HANDLE_VALUE (-1).
			if ( !findHandle.Equals(IntPtr.Zero) && !findHandle.Equals(new IntPtr(-1)) )
			{
				try
				{
					do
					{
						// Skips the "." and ".." entries and returns on the first entry whose
						// attribute bits include the directory flag; the finally block closes the
						// search handle on that early return too.
						if ( findData.cFileName!="." && findData.cFileName!=".." && ((uint)(WinAPI.FileAttributes.FILE_ATTRIBUTE_DIRECTORY)  & findData.dwFileAttributes ) != 0)
							return true;
					} while ( WinAPI.FindNextFile( findHandle, out findData ) );
				}
				finally
				{
					// Close the search handle.
					WinAPI.FindClose( findHandle );
				}
			}
			return false;
		}

		/// <summary>
		/// Запускает файл в соответствии с ассоциацией (Windows режим)
		/// </summary>
		/// <param name="FileName"></param>
		public static void ShellExecute(string FileName)
		{
			ProcessStartInfo psi = new ProcessStartInfo(FileName);
			psi.UseShellExecute = true;
			Process.Start(psi);
		}

		public static void ShellExecute(string path, string arguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(path);
			psi.Arguments = arguments;
			psi.UseShellExecute = true;
			Process.Start(psi);
		}
	
		private static UInt32 FindWindow(string windowName)
		{
			UInt32 handle = WinAPI.FindWindow(null, windowName);
			// The handle is unsigned, so this test is true only for 0, which FindWindow returns
			// when no window has that title.
			if (handle <= 0)
			{
				//handle not valid
				return 0;
			}
			return handle;
		}
		/// <summary>
		/// Вытаскивает окно
		/// </summary>
		/// <param name="windowName"></param>
		public static void ActivateWindow(string windowName)
		{
			//Find Window Handle
			UInt32 windowHandle = FindWindow(windowName);
			if (windowHandle==0)
			{
				return;
			}

			//Get Window Placement
			WinAPI.ManagedWindowPlacement placement = new WinAPI.ManagedWindowPlacement();
			WinAPI.GetWindowPlacement(windowHandle, placement);
			//Show and Activate iff window is minimized
			if (placement.showCmd==2)
			{
				// A minimized window is shown with 3 when placement.flags equals 2 and with 1
				// otherwise; only a window that is not minimized gets SetForegroundWindow.
				int nCmdShow = placement.flags == 2 ? 3 : 1;
				WinAPI.ShowWindow(windowHandle, nCmdShow);
			}
			else
			{
				//Set Focus
				WinAPI.SetForegroundWindow(windowHandle);
			}
		}
	}
}
