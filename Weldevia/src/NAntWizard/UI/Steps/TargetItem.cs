/*
 * A list row for one build target: a check-mark image followed by the target's bold name. Checked
 * is kept in a private field, and every change swaps the image between the on and off resources.
 */
using System.Drawing;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.UI.Properties;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
    public sealed class TargetItem : QCompositeItem
    {
        private Target target;
        private QCompositeImage checkMark;
        private bool isChecked;

        public TargetItem(Target target)
        {
            Contract.CheckNotNull(target);

            this.target = target;
            Configuration.ShrinkHorizontal = true;
            Configuration.StretchHorizontal = true;

            checkMark = new QCompositeImage();
            // The off image matches isChecked, which starts as false.
            checkMark.Image = Resources.CheckMarkOff;
            checkMark.Configuration.Margin = new QMargin(1, 0, 3, 2);
            Items.Add(checkMark);

            QCompositeText nameText = new BoldText();
            nameText.Configuration.AlignmentVertical = QPartAlignment.Centered;
            nameText.Title = target.Name;
            Items.Add(nameText);
        }

        public Target Target
        {
            get
            {
                return target;
            }
        }

        public override bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // The base item's checked state is neither read nor set. TargetItem's own Checked
                // is what SettingsStep reads when it collects the selected targets.
                isChecked = value;
                checkMark.Image = isChecked ? Resources.CheckMarkOn : Resources.CheckMarkOff;
            }
        }
    }
}
