/*
 * Text-box property editor: a stretching input box inside the composite item, whose text is the
 * property value. On gaining focus it records the current text. Losing focus commits, Return
 * commits, and Escape restores the recorded text and then commits. OnShow focuses the box and
 * selects all of its text, so typing replaces the old value.
 */
using Qios.DevSuite.Components;
using System.Windows.Forms;
using System;

namespace Weldevia.NAntWizard.UI.Steps
{
    internal class StringPropertyEditor : PropertyEditor
    {
        private QInputBox inputBox;
        /// <summary>
        /// Text captured at each focus gain; Escape restores it, so it undoes only the edits made
        /// since the box last received focus.
        /// </summary>
        private string valueBeforeEdit;
        
        public StringPropertyEditor()
        {
            QCompositeItemInputBox inputBoxHolder = new QCompositeItemInputBox();
            
            inputBoxHolder.Configuration.ShrinkHorizontal = true;
            inputBoxHolder.Configuration.StretchHorizontal = true;
            inputBoxHolder.Configuration.Margin = new QMargin(1, 1, 1, 1);
            
            Items.Add(inputBoxHolder);
            inputBox = inputBoxHolder.InputBox;
            inputBox.KeyDown += OnInputBoxKeyDown;
            inputBox.GotFocus += OnInputBoxGotFocus;
            inputBox.LostFocus += OnInputBoxLostFocus;
        }
        
        /// <summary>
        /// Gets or sets property value.
        /// </summary>
        public override string PropertyValue
        {
            get
            {
                return inputBox.Text;
            }
            set
            {
                inputBox.Text = value;
            }
        }
        
        /// <summary>
        /// Gets editor's input box.
        /// </summary>
        protected QInputBox InputBox
        {
            get
            {
                return inputBox;
            }
        }

        /// <summary>
        /// Selects all characters when shown.
        /// </summary>
        /// <param name="e"></param>
        protected internal override void OnShow(EventArgs e)
        {
            base.OnShow(e);
            
            inputBox.Focus();
            inputBox.SelectAll();
        }

        private void OnInputBoxLostFocus(object sender, EventArgs e)
        {
            Commit();
        }
        
        private void OnInputBoxGotFocus(object sender, EventArgs e)
        {
            valueBeforeEdit = PropertyValue;
        }
        
        private void OnInputBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                // The text is restored before the commit below, so Committed subscribers see the
                // pre-edit value. For example, focusing on "abc", typing to "abcd" and pressing
                // Escape commits "abc".
                inputBox.Text = valueBeforeEdit;
            }
            
            if (e.KeyData == Keys.Escape || e.KeyData == Keys.Return)
            {
                // Marking the key handled and suppressing the key press stops the input box from
                // processing Escape or Return any further.
                e.Handled = true;
                e.SuppressKeyPress = true;
                // A key commit does not move focus, so the later focus loss commits again;
                // Committed can therefore fire twice for one edit.
                Commit();
            }
        }
    }
}
