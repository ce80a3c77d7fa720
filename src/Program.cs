using System;
using System.Drawing;
using System.Windows.Forms;

namespace Memo
{
	static class Program
	{
		/// <summary>
		/// Loads the settings from the chosen folder, runs the main window and saves the settings
		/// when it closes.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			ClassOptions tOptions = new ClassOptions();
			tOptions.InitHomeFolders(true);
			tOptions.m_sIniFile			= tOptions.m_sAppDir + ClassOptions.MEMO_FILE;
			tOptions.m_sStateFile		= tOptions.m_sAppDir + ClassOptions.MEMO_STATE_FILE;
			tOptions.m_sLanguagesFile	= tOptions.m_sHomeBase + ClassOptions.LANGUAGE_FILE;
			tOptions.LoadIniFile(tOptions.m_sIniFile);

			tOptions.m_tFont			= tOptions.CreateFont(tOptions.m_sFontName, tOptions.m_fFontSize, SystemFonts.MenuFont);
			tOptions.m_tEditorFont		= tOptions.CreateFont(tOptions.m_sEditorFontName, tOptions.m_fEditorFontSize, tOptions.m_tFont);

			Application.Run(new FrmMain(tOptions.m_tFont, LoadLanguage(tOptions), tOptions));

			tOptions.SaveIniFile(tOptions.m_sIniFile);
		}

		/// <summary>
		/// The languages file lists LanguageName / LanguageFile pairs. The wanted name is the
		/// stored one, else LanguageDefault, else the built-in English; its file, when the pair
		/// names one, is loaded from the program folder. Without one the forms keep their English
		/// texts.
		/// </summary>
		internal static ClassInit LoadLanguage(ClassOptions tOptions)
		{
			ClassInit	tLanguages	= new ClassInit(false, tOptions.m_sCharsetInternal);
			ClassInit	tLanguage	= new ClassInit(false, tOptions.m_sCharsetInternal);

			tLanguages.LoadFromFile(tOptions.m_sLanguagesFile, false);

			String sWanted = tOptions.m_sLanguageName;
			if (sWanted == "")
				sWanted = tLanguages.EntryGetString(ClassOptions.LANGUAGE_DEFAULT, ClassOptions.LANGUAGE_INTERNAL);

			String sName = tLanguages.EntryGetString(ClassOptions.LANGUAGE_NAME, "");
			while (sName != "")
			{
				String sFile = tLanguages.EntryGetNextString(ClassOptions.LANGUAGE_FILENAME);
				if (sName == sWanted)
				{
					if (sFile != "")
						tLanguage.LoadFromFile(tOptions.m_sHomeBase + sFile, false);
					tOptions.m_sLanguageName	= sName;
					tOptions.m_sLanguageFile	= sFile;
					break;
				}
				sName = tLanguages.EntryGetNextString(ClassOptions.LANGUAGE_NAME);
			}

			return tLanguage;
		}
	}
}
