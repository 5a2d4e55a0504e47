/*
 * Shows one project property as a row: a bold name capped at 120 pixels wide, then either a value
 * text or an editor in the same slot. Activating the row swaps the text for the editor. The
 * editor's Committed event swaps it back, refreshes the text from the editor's value, and returns
 * focus and selection to the row. The editor holds the value even while hidden, so Value reads and
 * writes through it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
    public sealed class PropertyItem : QCompositeItem
    {
        private Property property;
        private QCompositeText valueText;
        private Color valueTextColor;
        private Color notSetValueTextColor;
        private PropertyEditor editor;

        public PropertyItem(Property property)
        {
            Contract.CheckNotNull(property);

            this.property = property;

            Configuration.ShrinkHorizontal = true;
            Configuration.StretchHorizontal = true;
            Configuration.MinimumSize = new Size(0, 21);
            Configuration.Padding = new QPadding(3, 0, 0, 0);

            QCompositeText nameText = new BoldText();
            nameText.Configuration.AlignmentVertical = QPartAlignment.Centered;
            nameText.Configuration.MaximumSize = new Size(120, 0);
            nameText.Configuration.ShrinkHorizontal = true;
            nameText.Configuration.DrawTextOptions = QDrawTextOptions.EndEllipsis;
            nameText.Title = property.Name;
            Items.Add(nameText);

            // An enum constraint limits the editor to that constraint's valid values; any other
            // constraint, or none, gets a free string editor.
            if(property.ValueConstraint is PropertyEnumConstraint)
            {
                editor = new EnumPropertyEditor((property.ValueConstraint as PropertyEnumConstraint).GetValidValues());
            }
            else
            {
                editor = new StringPropertyEditor();
            }
            editor.Committed += OnEditorCommitted;
            editor.Configuration.ShrinkHorizontal = true;
            editor.Configuration.StretchHorizontal = true;
            editor.Configuration.Margin = new QMargin(2, 0, 0, 0);

            valueText = new QCompositeText();
            valueText.Configuration.AlignmentVertical = QPartAlignment.Centered;
            valueText.Configuration.ShrinkHorizontal = true;
            valueText.Configuration.Margin = new QMargin(2, 0, 0, 1);
            valueText.ColorScheme.Themes.Add(new QThemeInfo("OrangeGreen"));
            // The themed color is captured here so SetTextValue can restore it after the
            // placeholder color has been shown.
            valueTextColor = valueText.ColorScheme.CompositeText.Current;
            notSetValueTextColor = Color.FromArgb(172, 202, 100);
            Items.Add(valueText);
            // A new row shows the placeholder until Value is assigned.
            SetTextValue(null);
        }

        public Property Property
        {
            get
            {
                return property;
            }
        }

        public string Value
        {
            get
            {
                return editor.PropertyValue;
            }
            set
            {
                editor.PropertyValue = value;
                // The editor and the display text are updated together. Reading Value returns the
                // editor's value, never the placeholder text.
                SetTextValue(value);
            }
        }

        protected override void OnItemActivated(QCompositeEventArgs e)
        {
            base.OnItemActivated(e);

            // The value text is removed before the editor is added, so only one of them follows
            // the name. Checked stays true while the row is being edited and is cleared again on
            // commit.
            Items.Remove(valueText);
            editor.Visible = false;
            Items.Add(editor);
            editor.Visible = true;
            Checked = true;
            editor.OnShow(EventArgs.Empty);
        }

        private void SetTextValue(string value)
        {
            // Both null and an empty string count as not set and show the placeholder in the
            // lighter green.
            if(string.IsNullOrEmpty(value))
            {
                valueText.Title = "<value not set>";
                valueText.ColorScheme.CompositeText.Current = notSetValueTextColor;
            }
            else
            {
                valueText.Title = value;
                valueText.ColorScheme.CompositeText.Current = valueTextColor;
            }
        }

        private void OnEditorCommitted(object sender, EventArgs e)
        {
            SetTextValue(editor.PropertyValue);
            Items.Remove(editor);
            Items.Add(valueText);
            Checked = false;
            // Focus goes back to the hosting control and the row is reselected, so the list
            // continues from this item once editing ends.
            ParentControl.Focus();
            Composite.SelectedItem = this;
        }
    }
}
