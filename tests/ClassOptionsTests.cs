/*
 * Checks that ClassOptions writes its settings to an ini file that a new instance reads back:
 * numbers, the sort enum, flags, a recent-file slot, colours with their 16 custom slots, and a
 * form position. A missing file leaves the defaults.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Memo.Tests
{
	public class ClassOptionsTests
	{
		[Fact]
		public void SettingsColoursAndWindowPositionsSurviveTheIniFile()
		{
			string sFile = Path.GetTempFileName();
			ClassOptions tSaved = new ClassOptions();
			tSaved.m_iMaximumEntries = 7;
			tSaved.m_tCurrentSort = ClassOptions.CurrentSort.DateDescending;
			tSaved.m_bStoreState = true;
			tSaved.m_saRecentFiles[3] = "notes.txt";
			tSaved.m_tFormColors.m_tFormBackColor = Color.FromArgb(255, 10, 20, 30);
			tSaved.m_tFormColors.m_iaCustomColors[15] = 0x123456;
			// The arguments are left, top, width, height and the maximised flag, in the order the
			// later assert reads them.
			tSaved.m_tEditorPos = new ClassOptions.ClassFormPosition(11, 22, 333, 244, true);
			Assert.True(tSaved.SaveIniFile(sFile));

			ClassOptions tLoaded = new ClassOptions();
			Assert.True(tLoaded.LoadIniFile(sFile));
			File.Delete(sFile);

			Assert.Equal(7, tLoaded.m_iMaximumEntries);
			Assert.Equal(ClassOptions.CurrentSort.DateDescending, tLoaded.m_tCurrentSort);
			Assert.True(tLoaded.m_bStoreState);
			Assert.Equal("notes.txt", tLoaded.m_saRecentFiles[3]);
			Assert.Equal(0x123456, tLoaded.m_tFormColors.m_iaCustomColors[15]);
			Assert.Equal(new[] { 11, 22, 333, 244 }, new[] { tLoaded.m_tEditorPos.Left, tLoaded.m_tEditorPos.Top, tLoaded.m_tEditorPos.Width, tLoaded.m_tEditorPos.Height });
			Assert.True(tLoaded.m_tEditorPos.Maximized);

			Form tForm = new Form();
			tLoaded.m_tFormColors.AssignColorsToForm(tForm);
			// ToArgb compares only the colour value, while Color equality also weighs how the
			// colour was made.
			Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), tForm.BackColor.ToArgb());
		}

		[Fact]
		public void AMissingIniFileGivesTheDefaults()
		{
			ClassOptions tOptions = new ClassOptions();

			// LoadIniFile returns false, yet the values must equal MEMO_MAXENTRIES_DEF and
			// m_tFormColorsDef, and the custom colour array still has 16 slots.
			Assert.False(tOptions.LoadIniFile(Path.Combine(Path.GetTempPath(), "MemoMissing.ini")));

			Assert.Equal(ClassOptions.MEMO_MAXENTRIES_DEF, tOptions.m_iMaximumEntries);
			Assert.Equal(tOptions.m_tFormColorsDef.m_tFormBackColor.ToArgb(), tOptions.m_tFormColors.m_tFormBackColor.ToArgb());
			Assert.Equal(16, tOptions.m_tFormColors.m_iaCustomColors.Length);
		}
	}
}
