/*
 * Event data naming the control that a step is being activated with. Both the constructor and the
 * setter pass the control through Contract.CheckNotNull before storing it, and the settable
 * property lets a handler swap in a different control.
 */
using System;
using System.Windows.Forms;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Fires when step is being activated.
    /// </summary>
    public class StepActivatingEventArgs : EventArgs
    {
        private Control activatingControl;
        
        public StepActivatingEventArgs(Control activatingControl)
        {
            Contract.CheckNotNull(activatingControl);
            this.activatingControl = activatingControl;
        }
        
        public Control ActivatingControl
        {
            get
            {
                return activatingControl;
            }
            set
            {
                Contract.CheckNotNull(value);
                activatingControl = value;
            }
        }
    }
}
