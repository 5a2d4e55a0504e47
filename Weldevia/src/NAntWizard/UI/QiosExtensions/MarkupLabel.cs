using System;
using System.ComponentModel;
using System.Reflection;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
	public class MarkupLabel : QMarkupLabel
	{
		#region Fields
		private bool autoHrefs = true;
		#endregion

		#region Constructors
		public MarkupLabel()
		{
			QMarkupTextStyle h1Style = new QMarkupTextStyle("h1");
            // h1 text is bold 12-point Arial Narrow, ends its line and is not wrapped.
            h1Style.FontDefinition = new QFontDefinition("Arial Narrow", new QFontStyle(true, false, false, false), 12F, false);
			h1Style.NewLineAfter = true;
			h1Style.WrapText = QTristateBool.False;
            this.CustomStyles.Add(h1Style);
		}
        #endregion

        #region Properties
        [DefaultValue(true)]
		public bool AutoHrefs
		{
			get { return this.autoHrefs; }
			set { this.autoHrefs = value; }
		}

		/// <summary>
		/// Hiding the collection from the property grid and from designer serialization keeps the
		/// styles, including the constructor's h1 style, out of generated form code.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new QMarkupTextStyleCollection CustomStyles
		{
			get { return base.CustomStyles; }
        }
        #endregion

        #region Events
        protected override void OnElementLinkClick(QMarkupTextElementEventArgs e)
		{
			// The base handler always runs, even when AutoHrefs is false.
			base.OnElementLinkClick(e);
			if (!this.autoHrefs) {
				return;
			}

			// Documentation links point to the help pages of the running product version.
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			string versionString = version.ToString();

			string rootLink = "http://www.help-site.example/help/";

			// Version 0.0.0.1 is a development build, which uses the unversioned help.
			if (versionString != "0.0.0.1")
			{
				rootLink += versionString + "/";
			}

			string hrefValue = e.HRef;
			if (hrefValue.StartsWith("doc://")) {
				hrefValue = hrefValue.Replace("doc://", rootLink) + ".html";
			}

			// Whether redirected, or no modifications were made, start the process that
			// launches the link.
			NativeMethods.ShellExecute(IntPtr.Zero, "open", hrefValue, null, null, NativeMethods.SW.SHOWNORMAL);
        }
        #endregion
	}
}
