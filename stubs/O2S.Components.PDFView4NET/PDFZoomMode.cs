// Stand-in for the PDF view package's PDFZoomMode (not served by the package registry).
namespace O2S.Components.PDFView4NET;

public enum PDFZoomMode
{
    FullPage,
    FitWidth,
    ZoomTo
}
