/*
 * Serializable holder for the settings step's state: whether private targets are shown, which
 * targets are selected, and a map of string property values. The three members are independent
 * plain properties; only PropertyValues guards against null.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Represents settings step configuration.
    /// </summary>
    [Serializable]
    public class SettingsStepConfiguration
    {
        private bool privateTargetsVisible;
        private StringCollection selectedTargets;
        /// <summary>
        /// The dictionary starts empty rather than null, so callers can add entries to a fresh
        /// instance without assigning a map first.
        /// </summary>
        private Dictionary<string, string> propertyValues = new Dictionary<string, string>();
    
        public bool PrivateTargetsVisible
        {
            get
            {
                return privateTargetsVisible;
            }
            set
            {
                privateTargetsVisible = value;
            }
        }
        
        public StringCollection SelectedTargets
        {
            get
            {
                return selectedTargets;
            }
            set
            {
                selectedTargets = value;
            }
        }
        
        public Dictionary<string, string> PropertyValues
        {
            get
            {
                return propertyValues;
            }
            set
            {
                // Assigning null replaces the map with a new empty dictionary, so reads after a
                // null assignment return an empty map. SelectedTargets has no such guard and stays
                // null until it is set.
                propertyValues = value ?? new Dictionary<string, string>();
            }
        }
    }
}
