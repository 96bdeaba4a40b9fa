/*
 * Creates, reads, retargets and renames shell shortcut files through a COM object made from the
 * CLSID in ShortCutGUID and reached by late binding with dynamic. Each method creates that object,
 * calls its CreateShortcut on the link path, reads or writes properties on the returned link
 * object, and releases both COM objects in a finally block. Empty shortcut fields fall back to the
 * running executable's path and folder. Failures are swallowed, so callers get false, null or an
 * empty string instead of an exception.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

namespace ControlLibrary
{
	public static class ShortCut
	{
		private const string ShortCutGUID = "72C24DD5-D70A-438B-8A42-98424B88AFB8";

		// ショートカットを作成する
		public static bool Create(string linkFile, string argm = "", string desc = "", string icon = "", int iconno = 0, string target="", int sty = 1)
		{
			// Wraps the loose arguments in a Param. workingPath stays empty, so when a target is
			// given the shortcut gets an empty working folder.
			Param prm = new Param
				{
					targetPath = target,
					arguments = argm,
					description = desc,
					iconpath = icon,
					no = iconno,
					style = sty
				};
			return Create(linkFile, prm);
		}

		/// <summary>
		/// Returns true once the properties have been applied, whether or not a save was needed.
		/// Any COM or IO exception yields false.
		/// </summary>
		public static bool Create(string linkFile, Param prm)
		{
			bool rc = false;
			dynamic shObj = null;
			dynamic shLink = null;
			try {
				string thisPath = System.IO.Path.GetFullPath(Environment.ProcessPath);
				// Without a target, the shortcut points at this process and works in its folder.
				// Otherwise the caller's workingPath is used as given.
				string workPath = string.IsNullOrEmpty(prm.targetPath) ? System.IO.Path.GetDirectoryName(thisPath) : prm.workingPath;

				bool exists = File.Exists(linkFile);
				Type shellType = Type.GetTypeFromCLSID(new Guid(ShortCutGUID));
				shObj = Activator.CreateInstance(shellType);
				shLink = shObj.CreateShortcut(linkFile);

				string targetPath = string.IsNullOrEmpty(prm.targetPath) ? thisPath : prm.targetPath;

				// The icon location is a path plus an index. For example, an empty iconpath with
				// no 2 gives "<exe path>,2".
				string iconpath = string.IsNullOrEmpty(prm.iconpath) ? $"{thisPath},{prm.no}" : $"{prm.iconpath},{prm.no}";
				bool changed = false;
				// Only target, arguments, icon and description are compared. An existing file that
				// differs only in working folder or window style is not rewritten.
				if (exists) {
					changed |= shLink.TargetPath != targetPath;
					changed |= shLink.Arguments != prm.arguments;
					changed |= shLink.IconLocation != iconpath;
					changed |= shLink.Description != prm.description;
				}
				shLink.TargetPath = targetPath;
				shLink.Arguments = prm.arguments;
				shLink.WorkingDirectory = workPath;
				shLink.IconLocation = iconpath;
				shLink.Description = prm.description;
				shLink.WindowStyle = prm.style;

				if (!exists || changed) {
					shLink.Save();
				}
				rc = true;
			}
			catch
			{
			}
			finally {
				// Either object may still be null here if activation or CreateShortcut threw.
				if(shLink != null) {
					Marshal.FinalReleaseComObject(shLink);
				}
				if (shObj != null) {
					Marshal.FinalReleaseComObject(shObj);
				}
			}
			return rc;
		}

		/// <summary>
		/// Reads a shortcut's fields into a new Param, or returns null if any step throws.
		/// </summary>
		public static Param GetParameter(string linkFile)
		{
			var o = new Param();
			dynamic shObj = null;
			dynamic shLink = null;
			try {
				Type shellType = Type.GetTypeFromCLSID(new Guid(ShortCutGUID));
				shObj = Activator.CreateInstance(shellType);
				shLink = shObj.CreateShortcut(linkFile);

				o.targetPath = shLink.TargetPath;
				o.arguments = shLink.Arguments;
				o.workingPath = shLink.WorkingDirectory;
				o.description = shLink.Description;

				string iconlocation = shLink.IconLocation;
				// The index follows the last comma, so a path holding a comma stays whole.
				int comma = iconlocation.LastIndexOf(',');
				// For example, "C:\a,b\x.exe,3" splits into "C:\a,b\x.exe" and "3". With no comma,
				// the whole string becomes the path.
				string[] sl = comma < 0 ? new[] { iconlocation } : new[] { iconlocation.Substring(0, comma), iconlocation.Substring(comma + 1) };
				o.iconpath = "";
				if (sl.Length > 0)
				{
					o.iconpath = sl[0];
				}
				o.no = 0;
				int no = 0;
				// A missing or non-numeric index leaves no at 0.
				if (sl.Length > 1 && int.TryParse(sl[1], out no))
				{
					o.no = no;
				}
				o.style = shLink.WindowStyle;
			}
			catch{
				return null;
			}
			finally {
				if (shLink != null) {
					Marshal.FinalReleaseComObject(shLink);
				}
				if (shObj != null) {
					Marshal.FinalReleaseComObject(shObj);
				}
			}
			return o;
		}

		/// <summary>
		/// Returns the link's target path, or an empty string if opening the link fails.
		/// </summary>
		public static string GetLinkFile(string strName)
		{
			string filepath = string.Empty;
			dynamic shObj = null;
			dynamic shLink = null;
			try {
				Type shellType = Type.GetTypeFromCLSID(new Guid(ShortCutGUID));
				shObj = Activator.CreateInstance(shellType);
				shLink = shObj.CreateShortcut(strName);
				filepath = shLink.TargetPath;
			}
			catch {
			}
			finally {
				if (shLink != null) {
					Marshal.FinalReleaseComObject(shLink);
				}
				if (shObj != null) {
					Marshal.FinalReleaseComObject(shObj);
				}
			}
			return filepath;
		}
		/// <summary>
		/// Same pattern as GetLinkFile, but returns the link's arguments.
		/// </summary>
		public static string GetArguments(string strName)
		{
			string filepath = string.Empty;
			dynamic shObj = null;
			dynamic shLink = null;
			try {
				Type shellType = Type.GetTypeFromCLSID(new Guid(ShortCutGUID));
				shObj = Activator.CreateInstance(shellType);
				shLink = shObj.CreateShortcut(strName);
				filepath = shLink.Arguments;
			}
			catch {
			}
			finally {
				if (shLink != null) {
					Marshal.FinalReleaseComObject(shLink);
				}
				if (shObj != null) {
					Marshal.FinalReleaseComObject(shObj);
				}
			}
			return filepath;
		}

		/// <summary>
		/// Points the shortcut at the running executable and its folder, saves it in place, then
		/// renames the file. The saved retarget remains even if the later File.Move fails and false
		/// is returned.
		/// </summary>
		public static bool Move(string oldFile, string newFile)
		{
			bool rc = false;
			dynamic shObj = null;
			dynamic shLink = null;
			try {
				Type shellType = Type.GetTypeFromCLSID(new Guid(ShortCutGUID));
				shObj = Activator.CreateInstance(shellType);
				shLink = shObj.CreateShortcut(oldFile);
				string path = Path.GetFullPath(Environment.ProcessPath);
				string dir = Path.GetDirectoryName(path);

				shLink.TargetPath = path;
				shLink.WorkingDirectory = dir;
				shLink.Save();
				rc = true;
			}
			catch {
			}
			finally {
				if (shLink != null) {
					Marshal.FinalReleaseComObject(shLink);
				}
				if (shObj != null) {
					Marshal.FinalReleaseComObject(shObj);
				}
			}
			if (rc) {
				try {
					File.Move(oldFile, newFile);
				}
				catch {
					return false;
				}
			}
			return rc;
		}

		public class Param
		{
			public string targetPath = "";			// リンク先
			public string arguments = "";			// 引数
			public string workingPath = "";			// 作業フォルダ
			public string description = "";			// 説明
			public string iconpath = "";			// アイコンのパス
			public int no = 0;						// アイコンリソース番号
			/// <summary>
			/// The default of 1 matches the sty default of the first Create overload.
			/// </summary>
			public int style = 1;					// ウィンドウの表示サイズ
		}
	}
}
