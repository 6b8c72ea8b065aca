/*
 * Binds ISearchController to SearchController via BaseInstallerFromResolve, with no members of its
 * own.
 */
namespace Evlemex.OpenCoop.Installer
{
    public class SearchControllerInstaller : BaseInstallerFromResolve<ISearchController, SearchController>
    {
    }
}
