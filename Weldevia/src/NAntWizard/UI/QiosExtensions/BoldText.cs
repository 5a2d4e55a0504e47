/*
 * Makes a composite text item bold in every state: the constructor reads the configured font
 * definition, sets Bold, and assigns that one definition as the normal, hot and pressed fonts.
 */
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
    /// <summary>
    /// Represents text displayed with bold font.
    /// </summary>
    public class BoldText : QCompositeText
    {
        public BoldText()
        {
            QFontDefinition fontDefinition = Configuration.FontDefinition;
            
            fontDefinition.Bold = true;
            
            Configuration.FontDefinition = fontDefinition;
            Configuration.FontDefinitionHot = fontDefinition;
            Configuration.FontDefinitionPressed = fontDefinition;
        }
    }
}
