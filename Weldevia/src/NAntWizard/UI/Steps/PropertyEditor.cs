using System;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Property editor.
    /// </summary>
    internal abstract class PropertyEditor : QCompositeItem
    {
        /// <summary>
        /// Backing delegate for the Committed event; null while there are no subscribers.
        /// </summary>
        private EventHandler committedDelegate;
        
        /// <summary>
        /// Hot and pressed states are turned off and padding is zeroed, so the editor does not
        /// render like a clickable item.
        /// </summary>
        protected PropertyEditor()
        {
            Configuration.HasHotState = QTristateBool.False;
            Configuration.HasPressedState = QTristateBool.False;
            Configuration.Padding = new QPadding(0, 0, 0, 0);
        }

        /// <summary>
        /// Gets or sets property value.
        /// </summary>
        public abstract string PropertyValue { get; set; }
        
        /// <summary>
        /// Fires when property editor's value is committed.
        /// </summary>
        public event EventHandler Committed
        {
            add
            {
                committedDelegate += value;
            }
            remove
            {
                committedDelegate -= value;
            }
        }

        /// <summary>
        /// Handles editor activation.
        /// </summary>
        protected internal virtual void OnShow(EventArgs e)
        {
        }
        
        protected void Commit()
        {
            // The null check avoids calling an empty delegate when nobody has subscribed.
            if (committedDelegate != null)
            {
                committedDelegate(this, EventArgs.Empty);
            }
        }
    }
}
