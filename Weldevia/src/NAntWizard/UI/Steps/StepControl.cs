/*
 * Base user control for a wizard step. Subclasses override the empty OnActivating and
 * OnDeactivated hooks, which are protected internal so that other code in the assembly can invoke
 * them. Subclasses call RequestReactivation to raise ReactivationRequested, with this control as
 * sender and event args naming the control to activate.
 */
using System;
using System.Windows.Forms;
using Weldevia.NAntWizard.Core.BuildProcess;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Represents step user control.
    /// </summary>
    public class StepControl : UserControl
    {
        /// <summary>
        /// Backing delegate for ReactivationRequested; it is null until a handler subscribes and
        /// returns to null once every handler is removed.
        /// </summary>
        private EventHandler<StepActivatingEventArgs> reactivationRequestedDelegate;
        private System.ComponentModel.IContainer components;
    
        public StepControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Requests self reactivation.
        /// </summary>
        public event EventHandler<StepActivatingEventArgs> ReactivationRequested
        {
            add
            {
                reactivationRequestedDelegate += value;
            }
            remove
            {
                reactivationRequestedDelegate -= value;
            }
        }

        protected internal virtual void OnActivating(StepActivatingEventArgs e)
        {
        }
        
        protected internal virtual void OnDeactivated(EventArgs e)
        {
        }
        
        protected void RequestReactivation(StepActivatingEventArgs e)
        {
            // With no subscriber the request is dropped silently; the null check keeps the
            // invocation from throwing.
            if (reactivationRequestedDelegate != null)
            {
                reactivationRequestedDelegate(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
