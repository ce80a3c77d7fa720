/*
 * Holds the form background, text and button-panel colours together with the colour dialog's
 * custom colours, applies them to a form, and stores and restores them as integer entries through
 * ClassInit. A form takes a CreateCopy of the shared instance, registers its own button panels on
 * that copy, and then calls AssignColorsToForm. The copy starts with an empty panel list, so
 * panels registered by one form are not recoloured through another form's instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Memo
{
	/// <summary>
	/// The colours every form applies, and the custom colours of a colour dialog (in the dialog's
	/// own 0x00BBGGRR form). The button panels belong to one form's copy only.
	/// </summary>
	public class ClassFormColors
	{
		public Color			m_tFormBackColor;
		public Color			m_tFormTextColor;
		public Color			m_tButtonPanelColor;
		/// <summary>
		/// The length is set by InitColorDialogCustomColors, and LoadFromClassInit takes it from
		/// the default, so saved CustomColor keys beyond that count are not read.
		/// </summary>
		public int		[]		m_iaCustomColors;

		private List<Panel>		m_tlButtonPanels;

		public ClassFormColors()
		{
			m_tFormBackColor	= SystemColors.Control;
			m_tFormTextColor	= SystemColors.ControlText;
			m_tButtonPanelColor	= SystemColors.Control;
			// An empty array lets Clone and the save loop run before InitColorDialogCustomColors;
			// saving then writes no CustomColor keys.
			m_iaCustomColors	= new int[0];
			m_tlButtonPanels	= new List<Panel>();
		}

		public void InitColorDialogCustomColors(int iCount)
		{
			// Replaces any earlier values: iCount 16 gives sixteen white entries, saved as
			// CustomColor0 to CustomColor15.
			m_iaCustomColors = new int[iCount];
			for (int i = 0; i < iCount; i++)
				m_iaCustomColors[i] = ColorTranslator.ToWin32(Color.White);
		}

		public ClassFormColors CreateCopy()
		{
			ClassFormColors tCopy		= new ClassFormColors();
			tCopy.m_tFormBackColor		= m_tFormBackColor;
			tCopy.m_tFormTextColor		= m_tFormTextColor;
			tCopy.m_tButtonPanelColor	= m_tButtonPanelColor;
			// Cloned so that changes to the copy's custom colours leave the original unchanged;
			// the panel list is not copied.
			tCopy.m_iaCustomColors		= (int[])m_iaCustomColors.Clone();
			return tCopy;
		}

		public void AddButtonPanel(Panel tPanel)
		{
			m_tlButtonPanels.Add(tPanel);
		}

		public void AssignColorsToForm(Form tForm)
		{
			tForm.BackColor = m_tFormBackColor;
			tForm.ForeColor = m_tFormTextColor;
			foreach (Panel tPanel in m_tlButtonPanels)
				tPanel.BackColor = m_tButtonPanelColor;
		}

		public void SaveToClassInit(ref ClassInit tInit)
		{
			// ToArgb keeps the alpha, so Color.FromArgb in LoadFromClassInit gets back the same
			// ARGB value.
			tInit.EntryAddInt("FormBackColor",		m_tFormBackColor.ToArgb());
			tInit.EntryAddInt("FormTextColor",		m_tFormTextColor.ToArgb());
			tInit.EntryAddInt("ButtonPanelColor",	m_tButtonPanelColor.ToArgb());
			for (int i = 0; i < m_iaCustomColors.Length; i++)
				tInit.EntryAddInt("CustomColor" + i, m_iaCustomColors[i]);
		}

		/// <summary>
		/// Each missing key takes tDefault's value; tDefault also gives the number of custom
		/// colours.
		/// </summary>
		public void LoadFromClassInit(ClassInit tInit, ClassFormColors tDefault)
		{
			m_tFormBackColor	= Color.FromArgb(tInit.EntryGetInt("FormBackColor",		tDefault.m_tFormBackColor.ToArgb()));
			m_tFormTextColor	= Color.FromArgb(tInit.EntryGetInt("FormTextColor",		tDefault.m_tFormTextColor.ToArgb()));
			m_tButtonPanelColor	= Color.FromArgb(tInit.EntryGetInt("ButtonPanelColor",	tDefault.m_tButtonPanelColor.ToArgb()));
			m_iaCustomColors	= new int[tDefault.m_iaCustomColors.Length];
			for (int i = 0; i < m_iaCustomColors.Length; i++)
				m_iaCustomColors[i] = tInit.EntryGetInt("CustomColor" + i, tDefault.m_iaCustomColors[i]);
		}
	}
}
