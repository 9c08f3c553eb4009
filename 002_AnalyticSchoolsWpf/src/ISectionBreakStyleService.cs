/*
 * Edits a section break's style in an overlay on the given displayer.
 */
using Analytic.Engine.Wpf;

namespace Analytic.Schools.Wpf;

public interface ISectionBreakStyleService
{
    Task Run(ObservableSectionBreak sectionBreak, IOverlayDisplayer overlayDisplayer);
}
