/*
 * Turns the string editor's input box into a drop-down list of the given values, with an empty
 * first entry so that no value can be chosen.
 */
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.Steps
{
    internal class EnumPropertyEditor : StringPropertyEditor
    {
        public EnumPropertyEditor(string[] values)
        {
            Contract.CheckNoNullElements(values);
            
            InputBox.Configuration.InputStyle = QInputBoxStyle.DropDownList;
            InputBox.Items.Add(string.Empty);
            InputBox.Items.AddRange(values);
        }
    }
}
