/*
 * Names the host systems the program can work with, along with Auto, None, Other and Default
 * choices.
 */
namespace Analytic.Schools
{
    public enum Host
    {
        Auto,
        None,
        Qss,
        Munis,
        Bitech,
        Synorix,
        Escape,
        Cims,
        PeopleSoft,
        Other,
        Datatel,
        Galvalia,
        Banner,
        Default,
        Seltatia,
        Smcoe,
        Tcoe,
        Sccoe
    }
}
