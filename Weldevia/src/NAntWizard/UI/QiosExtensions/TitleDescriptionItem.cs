/*
 * Builds a vertical, non-interactive item that shows a bold title above zero or more plain
 * description lines, one line per description string. Each line can shrink horizontally: the title
 * is cut with an end ellipsis and each description line with a path-style ellipsis.
 */
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions
{
    public sealed class TitleDescriptionItem : QCompositeItem
    {
        /// <summary>
        /// Calling with only a title gives an item with no description lines.
        /// </summary>
        public TitleDescriptionItem(string title, params string[] description)
        {
            Contract.CheckNotNull(title);
            // The description parts are validated by Contract.CheckNoNullElements before any line is
            // created from them.
            Contract.CheckNoNullElements(description);

            Configuration.Direction = QPartDirection.Vertical;
            // Turning off hot and pressed states keeps the item from reacting visually to hover or
            // clicks.
            Configuration.HasHotState = QTristateBool.False;
            Configuration.HasPressedState = QTristateBool.False;
            Configuration.ShrinkHorizontal = true;

            QCompositeText titleText = new BoldText();
            titleText.Title = title;
            titleText.Configuration.ShrinkHorizontal = true;
            titleText.Configuration.DrawTextOptions = QDrawTextOptions.EndEllipsis;
            Items.Add(titleText);

            foreach(string descriptionPart in description)
            {
                QCompositeText descriptionText = new QCompositeText();
                descriptionText.Title = descriptionPart;
                descriptionText.Configuration.ShrinkHorizontal = true;
                descriptionText.Configuration.DrawTextOptions = QDrawTextOptions.PathEllipsis;
                Items.Add(descriptionText);
            }
        }
    }
}
