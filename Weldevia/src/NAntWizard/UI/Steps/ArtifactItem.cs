/*
 * Composite item that shows one build artifact as a fixed-width tile: a 32×32 icon followed by a
 * title/description pair taken from the artifact's alias and file path. The artifact is kept so
 * that callers can get from a tile back to the Artifact it shows.
 */
using Qios.DevSuite.Components;
using System.Drawing;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.UI.QiosExtensions;

namespace Weldevia.NAntWizard.UI.Steps
{
    /// <summary>
    /// Item representing artifact.
    /// </summary>
    public sealed class ArtifactItem : QCompositeItem
    {
        private Artifact artifact;
        
        public ArtifactItem(Artifact artifact, Icon icon)
        {
            Contract.CheckNotNull(artifact);
            Contract.CheckNotNull(icon);
            
            this.artifact = artifact;
            
            // Setting both the minimum and maximum width to 160 pins the tile width, so every
            // artifact tile lines up at the same size whatever its text length.
            Configuration.MinimumSize = new Size(160, 0);
            Configuration.MaximumSize = new Size(160, 0);
            
            QCompositeIcon iconItem = new QCompositeIcon();
            iconItem.Icon = icon;
            iconItem.Configuration.IconSize = new Size(32, 32);
            iconItem.Configuration.Margin = new QMargin(2, 2, 2, 2);
            Items.Add(iconItem);
            
            Items.Add(new TitleDescriptionItem(artifact.Alias, artifact.FileLink.FilePath));
        }
        
        /// <summary>
        /// Gets artifact this item is bound to.
        /// </summary>
        public Artifact Artifact
        {
            get
            {
                return artifact;
            }
        }
    }
}
