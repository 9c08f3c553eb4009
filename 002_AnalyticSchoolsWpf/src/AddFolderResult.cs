/*
 * The result IAddFolderService returns: the new folder's name and, when set, its parent's ID.
 */
namespace Analytic.Schools.Wpf;

public class AddFolderResult
{
    public string? Name { get; set; }

    public int? ParentID { get; set; }
}
