/*
 * Lets a Qios composite text item draw with its own Font instead of the inherited one. Setting
 * Font calls HandleChange(true), so the item lays itself out again. During layout, the font goes
 * onto the layout context for size calculation and constraints, after the base handling. During
 * painting, it is set on the paint context and on the content text painter, then cleared from the
 * context once the content is painted. A null font leaves every stage to the base class.
 */
using System.Drawing;
using System.ComponentModel;
using Qios.DevSuite.Components;

namespace Weldevia.NAntWizard.UI.QiosExtensions {
    public class CustomFontCompositeText : QCompositeText {
        private Font font;

        public CustomFontCompositeText() {
        }

        [DefaultValue(null)]
        public Font Font {
            get { return font; }
            set {
                font = value;
                HandleChange(true);
            }
        }


        protected override void HandleLayoutStage(IQPart part, QPartLayoutStage layoutStage, QPartLayoutContext layoutContext, QPartLayoutStageProperties additionalProperties) {
            // Base layout runs first, so after the two size stages the context holds the custom
            // font.
            base.HandleLayoutStage(part, layoutStage, layoutContext, additionalProperties);
            if (font != null){
                switch(layoutStage){
                    case QPartLayoutStage.CalculatingSize:
                    case QPartLayoutStage.ApplyingConstraints:
                        layoutContext.Font = font;
                        break;
                }
            }
        }

        protected override QColorSet HandlePaintStage(IQPart part, QPartPaintStage paintStage, QPartPaintContext paintContext) {
            if (font != null){
                switch(paintStage){
                    case QPartPaintStage.PaintingContent:
                        QColorSet result = base.HandlePaintStage(part, paintStage, paintContext);
                        paintContext.Font = font;
                        QPartTextPainter painter = part.GetObjectPainter(QPartPaintLayer.Content, typeof(QPartTextPainter)) as QPartTextPainter;
                        painter.Font = font;
                        return result;
                    case QPartPaintStage.ContentPainted:
                        // The font is cleared before the base handling, so it does not stay set on
                        // the paint context after this item's content.
                        paintContext.Font = null;
                        return base.HandlePaintStage(part, paintStage, paintContext);
                }
            }
            return base.HandlePaintStage(part, paintStage, paintContext);
        }
    }
}
