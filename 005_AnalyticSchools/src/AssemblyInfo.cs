namespace Analytic.Schools
{
    /// <summary>
    /// A client file as the server's update check sees it: its name and the MD5 of its contents.
    /// </summary>
    public class AssemblyInfo
    {
        public string FileName { get; set; } = "";
        public string MD5 { get; set; } = "";
    }
}
