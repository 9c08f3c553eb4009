/*
 * Read-only view of a folder: its ID, an optional parent ID, and its name.
 */
namespace Analytic.Schools
{
    public interface IFolder
    {
        int ID { get; }
        int? ParentID { get; }
        string Name { get; }        
    }
}
