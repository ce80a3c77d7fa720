/*
 * Holds the clipboard memo program's settings: defaults, file and key names, and the live option
 * values. The constructor sets defaults and measures screen DPI. InitHomeFolders then picks the
 * storage folder, and LoadIniFile and SaveIniFile move every option through a ClassInit key/value
 * store under fixed key names. Window geometry goes through the nested ClassFormPosition, which is
 * read from a form, checked against the screen, written back to a form and saved under a key
 * prefix. The options object is shared state that callers read and change directly through its
 * public fields.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace Memo
{
	public class ClassOptions
	{
		/// <summary>
		/// Names of the language list file and its keys; the string forms are used as given and are
		/// not read by any method here.
		/// </summary>
		public static String LANGUAGE_FILE					= "Memo_Languages.ini";
		public static String LANGUAGE_DEFAULT				= "LanguageDefault";
		public static String LANGUAGE_NAME					= "LanguageName";
		public static String LANGUAGE_FILENAME				= "LanguageFile";
		public static String LANGUAGE_INTERNAL				= "English";

		/// <summary>
		/// Folder name placed under the roaming and common application data folders.
		/// InitHomeFolders and CreateInfoFile then add MEMO_PATH below it.
		/// </summary>
		public static String ALTERNATE_PATH					= "Toolmaker";
		public static String MEMO_CAPTION					= "Toolmaker Memo";
		public static String MEMO_PATH						= "Memo";
		public static String MEMO_FILE						= "Memo.ini";
		public static String MEMO_STATE_FILE				= "Memo_State.aclp";
		/// <summary>
		/// Name of the installation information file that CreateInfoFile writes under the common
		/// application data folder.
		/// </summary>
		public static String MEMO_INFO						= "Installation.ini";

		/// <summary>
		/// CreateInfoFile compares this whole string with the Version key of an existing
		/// information file to decide whether to rewrite it.
		/// </summary>
		public static String MEMO_VERSION					= "Version 3.490 (2026-02-05)";
		public static String MEMO_VERSION_CHECK				= "3.490";
		public static String MEMO_VERSION_CHECK_WEBLINK		= "http://www.toolmaker.example/pages/c_memo.php?lang=ENG&progvers=";
		public static String MEMO_LICENSE_FILE				= "Memo_License.txt";
		public static String MEMO_README_FILE				= "Memo_Readme.txt";
		/// <summary>
		/// SavePath.ini sits next to the executable. Its UseExeFilePath and ApplicationStorage keys
		/// choose the storage folder in InitHomeFolders.
		/// </summary>
		public static String MEMO_STORAGE					= "SavePath.ini";
		public static String MEMO_STORAGE_VAL				= "ApplicationStorage";
		public static String MEMO_STORAGE_EXEPATH			= "UseExeFilePath";
		public static String MEMO_INFO_INSTALLDIR			= "InstallationDirectory";
		public static String MEMO_INFO_LANGUAGEFILE			= "LanguageFile";
		public static String MEMO_INFO_VERSION				= "Version";
		public static String MEMO_INFO_INSTALLDATE			= "InstallDate";
		public static String MEMO_INFO_INIFILE				= "IniFile";
		/// <summary>
		/// Format of the install time written by CreateInfoFile.
		/// </summary>
		public static String MEMO_INFO_DATETIME_FORMAT		= "yyyy-MM-dd HH:mm:ss";
		public static String MEMO_INFO_DATETIME_FORMAT_FILE	= "yyyyMMdd_HHmmss";

		public static String MEMO_CHARSET_DEF				= "utf-8";
		public static String MEMO_LINEFEED					= "\r\n";
		public static String MEMO_EDITORFONT_DEF			= "Courier new";
		/// <summary>
		/// Image format used until an ImageFormat key is loaded.
		/// </summary>
		public static String MEMO_IMAGEFORMAT_DEF			= ClassMemo.CMEMO_EXT_IMAGEPNG;

		/// <summary>
		/// Size of the recent-file, find and replace buffers. SaveIniFile and LoadIniFile walk
		/// exactly this many RecentFile keys, RecentFile0 to RecentFile19.
		/// </summary>
		public static int MEMO_MAX_RECENT					= 20;
		/// <summary>
		/// Reference DPI; sizes given in pixels at this DPI are scaled by CalcDPIValue.
		/// </summary>
		public static int MEMO_DEF_DPI						= 96;
		public static int MEMO_WINDOW_DEFWIDTH				= 550;
		/// <summary>
		/// Default main window size in pixels at 96 DPI, scaled before use in the constructor.
		/// </summary>
		public static int MEMO_WINDOW_DEFHEIGHT				= 380;
		public static int MEMO_MAXENTRIES_DEF				= 25;
		public static int MEMO_TIMERINTERVAL_DEF			= 20;

		public static Color MEMO_COLOR_HEADER				= Color.LightGray;

		// The main options
		public String[]			m_saArgs;
		/// <summary>
		/// Directory separator as a one-character string, so it can be joined to paths with plus.
		/// </summary>
		public String			m_sPathSeparator;
		public String			m_sCharset;
		public String			m_sCharsetInternal;
		public String			m_sFileName;
		public String			m_sStateFile;
		/// <summary>
		/// Fixed-length array; slots not loaded from the ini file stay null until LoadIniFile fills
		/// each one with at least an empty string.
		/// </summary>
		public String		[]	m_saRecentFiles		= new String[ClassOptions.MEMO_MAX_RECENT];
		/// <summary>
		/// Same length as the recent-file buffer; these two buffers are not saved or loaded by this
		/// class.
		/// </summary>
		public String		[]	m_saFindBuffers		= new String[ClassOptions.MEMO_MAX_RECENT];
		public String		[]	m_saReplaceBuffers	= new String[ClassOptions.MEMO_MAX_RECENT];

		/// <summary>
		/// Folder of the executable, with a trailing separator, set by InitHomeFolders.
		/// </summary>
		public String			m_sHomeBase;
		/// <summary>
		/// Folder for the program's own files, with a trailing separator. InitHomeFolders chooses
		/// it.
		/// </summary>
		public String			m_sAppDir;

		public String			m_sLanguageName;
		public String			m_sLanguageFile;
		public String			m_sLanguagesFile;
		public String			m_sLicenseFile;
		public String			m_sReadMeFile;
		public String			m_sIniFile;

		/// <summary>
		/// True when SavePath.ini picked the storage folder; in that case no installation
		/// information file is written.
		/// </summary>
		public bool				m_bUserDefStorage;
		/// <summary>
		/// Horizontal screen DPI read once in the constructor; CalcDPIValue scales against it.
		/// </summary>
		public int				m_iDPIValue;

		public String			m_sFontName;
		public String			m_sEditorFontName;

		public String			m_sClipboardText;
		public String			m_sClipboardImageHashString;
		public String			m_sSaveImagesFolder;
		public String			m_sImageFormat;
		public String			m_sImageName;

		public float			m_fFontSize;
		public float			m_fEditorFontSize;

		public Font				m_tFont;
		public Font				m_tEditorFont;

		public int				m_iPreviewWidth;
		public int				m_iPreviewTextHeight;
		public int				m_iMaximumEntries;
		public int				m_iTimerInterval;
		public int				m_iResizeImagesWidth;
		public int				m_iResizeImagesHeight;

		public bool				m_bNoIniLanguageName;
		public bool				m_bUseBuildInFont;
		public bool				m_bUseFontSettings;
		public bool				m_bAlwaysOnTop;
		public bool				m_bStoreState;
		public bool				m_bDeactivateRecent;
		public bool				m_bSendToTray;
		public bool				m_bIgnoreCopyActions;
		public bool				m_bLimitEntries;
		public bool				m_bShowButtons;
		public bool				m_bCollectEntries;
		public bool				m_bShowPreview;
		public bool				m_bCopyOnDoubleClick;
		public bool				m_bScrollToLast;
		public bool				m_bBase64Strings;
		public bool				m_bResizeImages;
		public bool				m_bSaveImagesToFolder;
		public bool				m_bSaveImagesToFolderOnly;

		public ClassFormPosition	m_tWindowPos;
		public ClassFormPosition	m_tEditorPos;
		public ClassFormPosition	m_tPreviewPos;
		/// <summary>
		/// Centred default geometry. It is the fallback for the main, editor and preview windows
		/// when their keys are missing.
		/// </summary>
		public ClassFormPosition	m_tWindowPosDef;
		public ClassFormColors		m_tFormColors;
		/// <summary>
		/// Snapshot of the colours right after initialisation, passed as defaults when colours are
		/// loaded.
		/// </summary>
		public ClassFormColors		m_tFormColorsDef;

		public CurrentSort			m_tCurrentSort;
		public EntryTypes			m_tEntryTypes;

		/// <summary>
		/// Window bounds plus maximized state. Ini keys are the given prefix followed by Top, Left,
		/// Width, Height and Maximized.
		/// </summary>
		public class ClassFormPosition
		{
			public int		Left				{ get; set; }
			public int		Top					{ get; set; }
			public int		Width				{ get; set; }
			public int		Height				{ get; set; }
			public bool		Maximized			{ get; set; }

			/// <summary>
			/// Bounds smaller than these in either direction are treated as not visible, so
			/// SetToForm leaves the form's own bounds in place.
			/// </summary>
			private static int FORMPOS_MINWIDTH		= 50;
			private static int FORMPOS_MINHEIGHT	= 50;
			private static int FORMPOS_DEFWIDTH		= 600;
			private static int FORMPOS_DEFHEIGHT	= 400;
			
			public ClassFormPosition()
			{
				InitFormPosition(0, 0, FORMPOS_DEFWIDTH, FORMPOS_DEFHEIGHT, false);
			}
			
			public ClassFormPosition(int Left, int Top, int Width, int Height, bool Maximized)
			{
				InitFormPosition(Left, Top, Width, Height, Maximized);
			}
			
			public void InitFormPosition(int Left, int Top, int Width, int Height, bool Maximized)
			{
				this.Left		= Left;
				this.Top		= Top;
				this.Width		= Width;	
				this.Height		= Height;
				this.Maximized	= Maximized;
			}
			
			/// <summary>
			/// Checks the stored bounds against the screen and may change them. If the virtual
			/// screen is wider than the primary working area, as with several monitors, the test
			/// uses the virtual screen. Bounds fully inside and smaller than that area return true
			/// unchanged. Bounds that stick out are clipped to the primary working-area size and
			/// centred on it, then true is returned. Bounds inside but as wide or as high as the
			/// area match neither branch and return false, and so does any exception.
			/// </summary>
			public bool IsInVisibleScreenArea()
			{
				try
				{
					Rectangle tWorkingArea		= SystemInformation.WorkingArea;
					Rectangle tDefScreenArea	= tWorkingArea;
					Rectangle tScreenArea		= SystemInformation.VirtualScreen;
					
					if (this.Width < FORMPOS_MINWIDTH || this.Height < FORMPOS_MINHEIGHT)
						return false;

					if (tScreenArea.Width > tWorkingArea.Width)
						tWorkingArea = tScreenArea;

					if( this.Left		>= tWorkingArea.Left && (this.Left + this.Width) <= tWorkingArea.Right && 
						this.Top		>= tWorkingArea.Top && (this.Top + this.Height) <= tWorkingArea.Bottom && 
						this.Width		< tWorkingArea.Width && this.Height < tWorkingArea.Height)
						return true;
					else if ((this.Left	< tWorkingArea.Left || (this.Left + this.Width) > tWorkingArea.Right ||
								this.Top < tWorkingArea.Top || (this.Top + this.Height) > tWorkingArea.Bottom))
					{	
						// Example: working area 1920x1040 and a 600x400 window at Left -700. Size
						// is kept, Left becomes (1920-600)/2 = 660 and Top becomes (1040-400)/2 =
						// 320. The centring ignores the working area's own Left and Top offset.
						if (this.Width > tWorkingArea.Width)
							this.Width	= tDefScreenArea.Width;

						if (this.Height > tWorkingArea.Height)
							this.Height	= tDefScreenArea.Height;

						this.Left		= (tDefScreenArea.Width - this.Width) / 2;
						this.Top		= (tDefScreenArea.Height - this.Height) / 2;
						return true;
					}
				}
				catch (System.Exception)
				{
					// Nothing
				}
				
				return false;
			}
			
			/// <summary>
			/// Reads the form's bounds. When the form is maximized or minimized, its restore bounds
			/// are taken instead, so the normal-state size is stored rather than the full-screen
			/// size.
			/// </summary>
			public void GetFromForm(Form FrmSource, bool WasMaximized)
			{
				this.Left		= FrmSource.Left;
				this.Top		= FrmSource.Top;
				this.Width		= FrmSource.Width;
				this.Height		= FrmSource.Height;
			
				if (FrmSource.WindowState != FormWindowState.Normal)
				{
					this.Left		= FrmSource.RestoreBounds.Left;
					this.Top		= FrmSource.RestoreBounds.Top;
					this.Width		= FrmSource.RestoreBounds.Width;
					this.Height		= FrmSource.RestoreBounds.Height;
				}
			
				// A minimized form does not say whether it was maximized before, so the caller's
				// WasMaximized flag is stored instead.
				if (FrmSource.WindowState == FormWindowState.Minimized)
				{
					this.Maximized	= WasMaximized;
				}
				else
					this.Maximized	= FrmSource.WindowState == FormWindowState.Maximized;
			}

			/// <summary>
			/// Bounds are copied only when IsInVisibleScreenArea accepts them, and that call may
			/// have re-centred them first. The maximized state is applied either way.
			/// </summary>
			public void SetToForm(Form FrmDest)
			{
				if (this.IsInVisibleScreenArea())
				{
					FrmDest.Left	= this.Left;
					FrmDest.Top		= this.Top;
					FrmDest.Width	= this.Width;
					FrmDest.Height	= this.Height;
				}
				
				if (this.Maximized)
					FrmDest.WindowState = FormWindowState.Maximized;
			}
		   
			/// <summary>
			/// Each missing key falls back to the matching value of tDefaultPos, so tDefaultPos
			/// must not be null.
			/// </summary>
			public void LoadFromClassInit(String sPhrase, ClassInit tInit, ClassFormPosition tDefaultPos)
			{
				this.Top		= tInit.EntryGetInt (sPhrase + "Top",		tDefaultPos.Top);
				this.Left		= tInit.EntryGetInt (sPhrase + "Left",		tDefaultPos.Left);
				this.Width		= tInit.EntryGetInt (sPhrase + "Width",		tDefaultPos.Width);
				this.Height		= tInit.EntryGetInt (sPhrase + "Height",	tDefaultPos.Height);
				this.Maximized	= tInit.EntryGetBool(sPhrase + "Maximized",	tDefaultPos.Maximized);
			}
		   
			/// <summary>
			/// Writes the same five prefixed keys that LoadFromClassInit reads.
			/// </summary>
			public void SaveToClassInit(String sPhrase, ref ClassInit tInit)
			{
				tInit.EntryAddInt (sPhrase + "Top",			this.Top);
				tInit.EntryAddInt (sPhrase + "Left",		this.Left);
				tInit.EntryAddInt (sPhrase + "Width",		this.Width);
				tInit.EntryAddInt (sPhrase + "Height",		this.Height);
				tInit.EntryAddBool(sPhrase + "Maximized",	this.Maximized);
			}
		}
		
		/// <summary>
		/// Stored in the ini file as its int value. LoadIniFile casts the stored int back without
		/// checking its range.
		/// </summary>
		public enum CurrentSort
		{
			None				= 0,
			TextAscending		= 1,
			TextDescending		= 2,
			DateAscending		= 3,
			DateDescending		= 4
		}
		
		/// <summary>
		/// Stored as an int under EntryTypes, like CurrentSort.
		/// </summary>
		public enum EntryTypes
		{
			TextOnly			= 0,
			TextAndImages		= 1,
			ImagesOnly			= 2,
		}

		/// <summary>
		/// m_iDPIValue is set before the window sizes are built, because CalcDPIValue reads it.
		/// m_tWindowPosDef is also built before the three positions copied from it.
		/// </summary>
		public ClassOptions()
		{
			m_sPathSeparator			= "" + Path.DirectorySeparatorChar;

			this.m_sCharset				= ClassOptions.MEMO_CHARSET_DEF;
			this.m_sCharsetInternal		= ClassOptions.MEMO_CHARSET_DEF;

			this.m_sFileName			= "";
			this.m_sHomeBase			= "";
			this.m_sAppDir				= "";
			
			this.m_sLanguageName		= "";
			this.m_sLanguageFile		= "";
			this.m_sLanguagesFile		= "";
			this.m_sLicenseFile			= "";
			this.m_sReadMeFile			= "";
			this.m_sIniFile				= "";

			// Menu font name and size are the defaults; the editor font is two points larger than
			// the menu font.
			this.m_sFontName			= SystemFonts.MenuFont.Name;
			this.m_sEditorFontName		= ClassOptions.MEMO_EDITORFONT_DEF;

			this.m_sClipboardText		= "";
			this.m_sClipboardImageHashString	= "";
			this.m_sImageFormat			= ClassOptions.MEMO_IMAGEFORMAT_DEF;
			this.m_sImageName			= ClassOptions.MEMO_PATH;

			this.m_bUserDefStorage		= false;
			this.m_iDPIValue			= GetDPIValue();

			this.m_iMaximumEntries		= ClassOptions.MEMO_MAXENTRIES_DEF;
			this.m_iTimerInterval		= ClassOptions.MEMO_TIMERINTERVAL_DEF;

			this.m_fFontSize			= SystemFonts.MenuFont.Size;
			this.m_fEditorFontSize		= this.m_fFontSize + 2;

			this.m_bNoIniLanguageName	= false;
			this.m_bUseBuildInFont		= false;
			this.m_bUseFontSettings		= false;

			this.m_bAlwaysOnTop			= false;
			this.m_bStoreState			= false;
			this.m_bDeactivateRecent	= false;
			this.m_bSendToTray			= false;
			this.m_bIgnoreCopyActions	= true;
			this.m_bLimitEntries		= true;
			this.m_bShowButtons			= true;
			this.m_bCollectEntries		= true;
			this.m_bShowPreview			= true;
			this.m_bCopyOnDoubleClick	= true;
			this.m_bScrollToLast		= true;

			this.m_bBase64Strings		= true;
			this.m_bResizeImages		= false;
			this.m_bSaveImagesToFolder	= false;
			this.m_bSaveImagesToFolderOnly = false;

			// Example at 144 DPI: width 550*144/96 = 825 and height 380*144/96 = 570, centred on
			// the primary screen's full bounds.
			this.m_tWindowPosDef		= new ClassFormPosition((Screen.PrimaryScreen.Bounds.Width - CalcDPIValue(ClassOptions.MEMO_WINDOW_DEFWIDTH)) / 2, 
																(Screen.PrimaryScreen.Bounds.Height - CalcDPIValue(ClassOptions.MEMO_WINDOW_DEFHEIGHT)) / 2, 
																CalcDPIValue(ClassOptions.MEMO_WINDOW_DEFWIDTH), CalcDPIValue(ClassOptions.MEMO_WINDOW_DEFHEIGHT), false);
			// Three separate position objects, so moving one window does not change the others or
			// the default.
			this.m_tWindowPos			= new ClassFormPosition(this.m_tWindowPosDef.Left, this.m_tWindowPosDef.Top, this.m_tWindowPosDef.Width, this.m_tWindowPosDef.Height, false);
			this.m_tEditorPos			= new ClassFormPosition(this.m_tWindowPosDef.Left, this.m_tWindowPosDef.Top, this.m_tWindowPosDef.Width, this.m_tWindowPosDef.Height, false);
			this.m_tPreviewPos			= new ClassFormPosition(this.m_tWindowPosDef.Left, this.m_tWindowPosDef.Top, this.m_tWindowPosDef.Width, this.m_tWindowPosDef.Height, false);

			this.m_tFormColors			= new ClassFormColors();
			this.m_tFormColors.InitColorDialogCustomColors(16);
			// Taken after the custom colours are set up, so loading colours can fall back to them.
			this.m_tFormColorsDef		= this.m_tFormColors.CreateCopy();

			this.m_tCurrentSort			= CurrentSort.None;
			this.m_tEntryTypes			= EntryTypes.TextOnly;
		}
		
		/// <summary>
		/// Adds every option to a new ClassInit under fixed key names, which must match those in
		/// LoadIniFile. Returns false if adding throws; otherwise returns the result of SaveToFile.
		/// </summary>
		public bool SaveIniFile(String sFileName)
		{
			ClassInit			tInit	= new ClassInit(true, this.m_sCharsetInternal);
						
			try
			{
				tInit.EntryAddBool("AlwaysOnTop",			this.m_bAlwaysOnTop);
				tInit.EntryAddBool("SendToTray",			this.m_bSendToTray);
				
				tInit.EntryAddBool("CollectEntries",		this.m_bCollectEntries);
				tInit.EntryAddBool("ShowPreview",			this.m_bShowPreview);
				tInit.EntryAddInt ("PreviewWidth",			this.m_iPreviewWidth);

				tInit.EntryAddInt ("CurrentSort",			(int) this.m_tCurrentSort);
				tInit.EntryAddBool("StoreState",			this.m_bStoreState);

				tInit.EntryAddBool("ShowButtons",			this.m_bShowButtons);
				tInit.EntryAddBool("CopyOnDoubleClick",		this.m_bCopyOnDoubleClick);
				tInit.EntryAddBool("IgnoreCopyActions",		this.m_bIgnoreCopyActions);
				tInit.EntryAddBool("ScrollToLast",			this.m_bScrollToLast);

				tInit.EntryAddInt ("EntryTypes",			(int) this.m_tEntryTypes);
				tInit.EntryAddBool("LimitEntries",			this.m_bLimitEntries);
				tInit.EntryAddInt ("MaximumEntries",		this.m_iMaximumEntries);
				tInit.EntryAddInt ("TimerInteral",			this.m_iTimerInterval);

				tInit.EntryAddBool("Base64Strings",			this.m_bBase64Strings);
				tInit.EntryAddBool("ResizeImages",			this.m_bResizeImages);
				tInit.EntryAddInt ("ResizeImagesWidth",		this.m_iResizeImagesWidth);
				tInit.EntryAddInt ("ResizeImagesHeight",	this.m_iResizeImagesHeight);
				tInit.EntryAddBool("SaveImagesToFolder",	this.m_bSaveImagesToFolder);
				tInit.EntryAddString("SaveImagesFolder",	this.m_sSaveImagesFolder);
				tInit.EntryAddBool("SaveImagesToFolderOnly",	this.m_bSaveImagesToFolderOnly);
				tInit.EntryAddString("ImageFormat",			this.m_sImageFormat);
				tInit.EntryAddString("ImageName",			this.m_sImageName);

				this.m_tFormColors.SaveToClassInit(ref tInit);
				
				tInit.EntryAddString ("FontName",			this.m_sFontName);
				tInit.EntryAddFloat	("FontSize",			this.m_fFontSize);
			
				tInit.EntryAddString ("EditorFontName",		this.m_sEditorFontName);
				tInit.EntryAddFloat	("EditorFontSize",		this.m_fEditorFontSize);
			
				tInit.EntryAddBool	("UseFontSettings",		this.m_bUseFontSettings);
				tInit.EntryAddBool	("UseBuildInFont",		this.m_bUseBuildInFont);
			
				tInit.EntryAddBool	("NoIniLanguageName",	this.m_bNoIniLanguageName);
				// When NoIniLanguageName is set, an empty LanguageName is written in place of the
				// current one.
				if (this.m_bNoIniLanguageName)
					tInit.EntryAddString("LanguageName",	""); 
				else
					tInit.EntryAddString("LanguageName",	this.m_sLanguageName); 
					
				this.m_tWindowPos.SaveToClassInit("WinPos",		ref tInit);
				this.m_tEditorPos.SaveToClassInit("EditorPos",	ref tInit);
				this.m_tPreviewPos.SaveToClassInit("PreviewPos", ref tInit);
				
				tInit.EntryAddBool	("DeactivateRecent",	this.m_bDeactivateRecent);
				// All twenty slots are written, including null or empty ones.
				for (int iCnt = 0; iCnt < ClassOptions.MEMO_MAX_RECENT; iCnt++)
					tInit.EntryAddString("RecentFile" + iCnt, this.m_saRecentFiles[iCnt]);
				
				tInit.EntryAddString ("Charset",			this.m_sCharset);
				tInit.EntryAddString ("CharsetInternal",	this.m_sCharsetInternal);
				tInit.EntryAddString ("FolderHomeBase",		this.m_sHomeBase);
				tInit.EntryAddString ("FolderAppDir",		this.m_sAppDir);
			}
			catch (System.Exception)
			{
				return false;
			}
			
			return tInit.SaveToFile(sFileName, false);
		}

		/// <summary>
		/// Loads the file, then assigns every option from it, passing the defaults shown to each
		/// EntryGet call. The assignments run even when loading failed, and the load result is what
		/// gets returned. An exception during assignment returns false, and the options assigned
		/// before it keep their new values.
		/// </summary>
		public bool LoadIniFile(String sFileName)
		{
			// The store is built with the current internal charset. The CharsetInternal value read
			// at the end only affects later loads and saves.
			ClassInit			tInit	= new ClassInit(true, this.m_sCharsetInternal);
			bool				bReturn	= tInit.LoadFromFile(sFileName, true);
						
			try
			{
				this.m_bAlwaysOnTop			= tInit.EntryGetBool("AlwaysOnTop", false);
				this.m_bSendToTray			= tInit.EntryGetBool("SendToTray", false);
				
				this.m_bCollectEntries		= tInit.EntryGetBool("CollectEntries", true);
				this.m_bShowPreview			= tInit.EntryGetBool("ShowPreview", true);
				// Preview width defaults to 200 pixels scaled to the current DPI.
				this.m_iPreviewWidth		= tInit.EntryGetInt ("PreviewWidth", CalcDPIValue(200));

				this.m_tCurrentSort			= (CurrentSort)tInit.EntryGetInt("CurrentSort", (int) CurrentSort.None);
				this.m_bStoreState			= tInit.EntryGetBool("StoreState", false);
				
				this.m_bShowButtons			= tInit.EntryGetBool("ShowButtons", true);
				this.m_bCopyOnDoubleClick	= tInit.EntryGetBool("CopyOnDoubleClick", true);
				this.m_bIgnoreCopyActions	= tInit.EntryGetBool("IgnoreCopyActions", true);
				this.m_bScrollToLast		= tInit.EntryGetBool("ScrollToLast", true);

				this.m_tEntryTypes			= (EntryTypes)tInit.EntryGetInt("EntryTypes", (int) EntryTypes.TextOnly);
				this.m_bLimitEntries		= tInit.EntryGetBool("LimitEntries", true);
				this.m_iMaximumEntries		= tInit.EntryGetInt ("MaximumEntries", ClassOptions.MEMO_MAXENTRIES_DEF);
				this.m_iTimerInterval		= tInit.EntryGetInt ("TimerInteral", ClassOptions.MEMO_TIMERINTERVAL_DEF);

				this.m_bBase64Strings		= tInit.EntryGetBool("Base64Strings", true);
				this.m_bResizeImages		= tInit.EntryGetBool("ResizeImages", false);
				this.m_iResizeImagesWidth	= tInit.EntryGetInt ("ResizeImagesWidth", 800);
				this.m_iResizeImagesHeight	= tInit.EntryGetInt ("ResizeImagesHeight", 600);
				this.m_bSaveImagesToFolder	= tInit.EntryGetBool("SaveImagesToFolder", false);
				this.m_sSaveImagesFolder	= tInit.EntryGetString("SaveImagesFolder", "");
				this.m_bSaveImagesToFolderOnly	= tInit.EntryGetBool("SaveImagesToFolderOnly", false);
				this.m_sImageFormat			= tInit.EntryGetString("ImageFormat", ClassOptions.MEMO_IMAGEFORMAT_DEF);
				this.m_sImageName			= tInit.EntryGetString("ImageName", ClassOptions.MEMO_PATH);

				this.m_tFormColors.LoadFromClassInit(tInit, this.m_tFormColorsDef);
			
				this.m_sFontName			= tInit.EntryGetString("FontName",		SystemFonts.MenuFont.Name);
				this.m_fFontSize			= tInit.EntryGetFloat ("FontSize",		SystemFonts.MenuFont.Size);
			
				this.m_sEditorFontName		= tInit.EntryGetString("EditorFontName",ClassOptions.MEMO_EDITORFONT_DEF);
				this.m_fEditorFontSize		= tInit.EntryGetFloat ("EditorFontSize",	SystemFonts.MenuFont.Size + 2);
			
				this.m_bUseFontSettings		= tInit.EntryGetBool("UseFontSettings",	false);
				this.m_bUseBuildInFont		= tInit.EntryGetBool("UseBuildInFont",	false);
				
				// The default here is true, while the constructor starts with false.
				this.m_bNoIniLanguageName	= tInit.EntryGetBool("NoIniLanguageName", true);
				this.m_sLanguageName		= tInit.EntryGetString("LanguageName", "");
					
				// The editor and preview windows fall back to the main window's default geometry,
				// not to defaults of their own.
				this.m_tWindowPos.LoadFromClassInit("WinPos",		tInit, this.m_tWindowPosDef);
				this.m_tEditorPos.LoadFromClassInit("EditorPos",	tInit, this.m_tWindowPosDef);
				this.m_tPreviewPos.LoadFromClassInit("PreviewPos",	tInit, this.m_tWindowPosDef);
				
				this.m_bDeactivateRecent	= tInit.EntryGetBool("DeactivateRecent",false);
				for (int iCnt = 0; iCnt < ClassOptions.MEMO_MAX_RECENT; iCnt++)
					this.m_saRecentFiles[iCnt] = tInit.EntryGetString("RecentFile" + iCnt, "");
				
				// Unknown charset names become the default charset through CheckCharset; an empty
				// stored value stays empty.
				this.m_sCharset				= CheckCharset(tInit.EntryGetString("Charset", MEMO_CHARSET_DEF));
				this.m_sCharsetInternal		= CheckCharset(tInit.EntryGetString("CharsetInternal", MEMO_CHARSET_DEF));
			}
			catch (System.Exception)
			{
				return false;
			}
			
			return bReturn;
		}
				
		/// <summary>
		/// Sets m_sHomeBase to the executable folder, then picks m_sAppDir. If SavePath.ini there
		/// has UseExeFilePath equal to "1", the executable folder is used. Otherwise, if its
		/// ApplicationStorage names an existing directory, that directory is used. If neither
		/// applies, a folder under the roaming application data is created, and the executable
		/// folder is used if creating it throws.
		/// </summary>
		public void InitHomeFolders(bool bCreateInstallationStats)
		{
			ClassInit	tInit		= new ClassInit(false, this.m_sCharsetInternal);
			String		sSavePathIni;

			this.m_bUserDefStorage	= false;
			// Command-line arguments are captured here, so m_saArgs stays null until this method
			// runs.
			this.m_saArgs			= Environment.GetCommandLineArgs();

			this.m_sHomeBase		= Path.GetDirectoryName(Application.ExecutablePath) + m_sPathSeparator;
			sSavePathIni			= this.m_sHomeBase + ClassOptions.MEMO_STORAGE;

			if (tInit.LoadFromFile(sSavePathIni, true))
			{
				String sPath = tInit.EntryGetString(ClassOptions.MEMO_STORAGE_EXEPATH, "");
				
				// Only the exact string "1" selects the executable folder; any other value falls
				// through to the ApplicationStorage key.
				if (sPath == "1")
				{
					this.m_sAppDir			= this.m_sHomeBase;
					this.m_bUserDefStorage	= true;
				}
				else
				{
					sPath = tInit.EntryGetString(ClassOptions.MEMO_STORAGE_VAL, "");
					if (Directory.Exists(sPath))
					{
						// The path is made absolute and given a trailing separator, so file names
						// can be appended directly.
						this.m_sAppDir			= Path.GetFullPath(sPath);
						this.m_sAppDir			+= m_sPathSeparator;
						this.m_bUserDefStorage	= true;
					}
				}
			}
			
			if (this.m_bUserDefStorage == false)
			{
				this.m_sAppDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + m_sPathSeparator;
				this.m_sAppDir = this.m_sAppDir + ClassOptions.ALTERNATE_PATH + m_sPathSeparator;
				try
				{
					if (Directory.Exists(this.m_sAppDir) == false)
						Directory.CreateDirectory(this.m_sAppDir);

					// The two folder levels are created one at a time, so the parent exists before
					// its child is made.
					this.m_sAppDir = this.m_sAppDir + ClassOptions.MEMO_PATH + m_sPathSeparator;
					if (Directory.Exists(this.m_sAppDir) == false)
						Directory.CreateDirectory(this.m_sAppDir);
				}
				catch (System.Exception)
				{
					this.m_sAppDir = this.m_sHomeBase;
				}
			}

			if (bCreateInstallationStats == true && this.m_bUserDefStorage == false)
			{
				// Information file
				//	is always stored in user profile folder
				CreateInfoFile();
			}
		}
		
		/// <summary>
		/// Writes install folder, file names, version string and current time to the information
		/// file under the common application data folder, creating its two folder levels if needed.
		/// An existing file whose Version matches exactly is left untouched; any other existing
		/// file is cleared and rewritten. Exceptions are swallowed, so the method never reports
		/// failure.
		/// </summary>
		public void CreateInfoFile()
		{
			ClassInit	tInit		= new ClassInit(false, this.m_sCharsetInternal);
			String		sFileName;
			String		sDateTime;

			try
			{
				sDateTime = DateTime.Now.ToString(ClassOptions.MEMO_INFO_DATETIME_FORMAT);
				
				// Common (all users i.e. ProgramData)
				sFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				sFileName = sFileName	+ m_sPathSeparator + ClassOptions.ALTERNATE_PATH + m_sPathSeparator;
				if (Directory.Exists(sFileName) == false)
					Directory.CreateDirectory(sFileName);
				
				sFileName = sFileName	+ ClassOptions.MEMO_PATH + m_sPathSeparator;
				if (Directory.Exists(sFileName) == false)
					Directory.CreateDirectory(sFileName);

				sFileName = sFileName	+ ClassOptions.MEMO_INFO;
				if (File.Exists(sFileName))
				{
					// Do not touch, if user installation already exists
					tInit.LoadFromFile(sFileName, true);
					if (tInit.EntryGetString(ClassOptions.MEMO_INFO_VERSION, "") == ClassOptions.MEMO_VERSION)
						return;
				}
				// Clears anything read from an older file, so only the five keys below are
				// written.
				tInit.Clear();

				tInit.EntryAddString(ClassOptions.MEMO_INFO_INSTALLDIR,	this.m_sHomeBase);
				tInit.EntryAddString(ClassOptions.MEMO_INFO_LANGUAGEFILE,	ClassOptions.LANGUAGE_FILE);
				tInit.EntryAddString(ClassOptions.MEMO_INFO_INIFILE,		ClassOptions.MEMO_FILE);
				tInit.EntryAddString(ClassOptions.MEMO_INFO_VERSION,		ClassOptions.MEMO_VERSION);
				tInit.EntryAddString(ClassOptions.MEMO_INFO_INSTALLDATE,	sDateTime);
				tInit.SaveToFile(sFileName, false);
			}
			catch (System.Exception)
			{
				// Information file is not part of the delivery!
				// Just do nothing...
			}
		}
		
		/// <summary>
		/// Reads the horizontal DPI from a graphics object for the desktop window handle, returning
		/// 96 if that throws.
		/// </summary>
		public int GetDPIValue()
		{
			int iDPI = MEMO_DEF_DPI;
			
			try
			{
				using (Graphics tGraphics = Graphics.FromHwnd(IntPtr.Zero))
					iDPI = (int) tGraphics.DpiX;
			}
			catch (System.Exception)
			{
				iDPI = MEMO_DEF_DPI;
			}
		
			return iDPI;
		}

		/// <summary>
		/// Scales only upward. At 120 DPI, 200 becomes 200*120/96 = 250. At or below 96 DPI the
		/// value is returned unchanged, and integer division drops any remainder.
		/// </summary>
		public int CalcDPIValue(int iOriginValue)
		{
			int iScaled = 0;

			if (this.m_iDPIValue > MEMO_DEF_DPI)
				iScaled = (iOriginValue * this.m_iDPIValue) / MEMO_DEF_DPI;
			else
				iScaled = iOriginValue;
		
			return iScaled;
		}
		
		/// <summary>
		/// Returns tDefaultFont, which may be null, when the Font constructor throws for the given
		/// name or size.
		/// </summary>
		public Font CreateFont(String sName, float fSize, Font tDefaultFont)
		{
			try
			{
				return new Font(sName, fSize);
			}
			catch (System.Exception)
			{
				return tDefaultFont;
			}
		}
		
		/// <summary>
		/// Returns the name unchanged if Encoding.GetEncoding accepts it, the default charset if it
		/// throws, and the empty string for empty input. A null input is not matched by the empty
		/// test and reaches GetEncoding.
		/// </summary>
		public String CheckCharset(String sCharset)
		{
			String sDefaultCharset = "";
			
			if (sCharset == "")
				return sDefaultCharset;
				
			try
			{
				Encoding.GetEncoding(sCharset);
				sDefaultCharset = sCharset;
			}
			catch (System.Exception)
			{
				sDefaultCharset = ClassOptions.MEMO_CHARSET_DEF;
			}
			
			return sDefaultCharset;
		}
		
		/// <summary>
		/// Opens a file or program through Process.Start; returns false on any exception, otherwise
		/// true.
		/// </summary>
		public bool StartProcess(String sFileName)
		{
			try
			{
				System.Diagnostics.Process.Start(sFileName);
			}
			catch (System.Exception)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Reuses the list view's existing ClassItemCompare sorter, or installs a new one if the
		/// current sorter is missing or of another type. Returns null only for a null list view.
		/// </summary>
		public ClassItemCompare GetListViewSorter(ListView tListView)
		{
			if (tListView == null)
				return null;
				
			ClassItemCompare tSorter = tListView.ListViewItemSorter as ClassItemCompare;
			
			if (tSorter == null)
			{
				tSorter = new ClassItemCompare();
				tListView.ListViewItemSorter = tSorter;
			}
			
			return tSorter;
		}
	}
		
}
