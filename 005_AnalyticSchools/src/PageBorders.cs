/*
 * Page border choices: None, All, or columns and footer.
 */
namespace Analytic.Schools
{
    public enum PageBorders
    {
        None,
        All,
        ColumnsFooter
    }
}
