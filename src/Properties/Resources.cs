using System;
using System.Drawing;

namespace Memo.Properties
{
	/// <summary>
	/// The images of the info dialog, read from the PNG files embedded from src/Resources. These
	/// are blank placeholders for the program's art.
	/// </summary>
	internal class Resources
	{
		internal static Bitmap Memo
		{
			get { return GetBitmap("Memo"); }
		}

		internal static Bitmap DorneNia2k16
		{
			get { return GetBitmap("DorneNia2k16"); }
		}

		private static Bitmap GetBitmap(String sName)
		{
			return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Memo.Resources." + sName + ".png"));
		}
	}
}
