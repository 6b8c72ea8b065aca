namespace Evlemex.OpenCoop.PlayFab
{
    /// <summary>
    /// The game's search properties: the base slots as they are. It is the type the lobby
    /// installer's convention binding finds for ISearchProperty.
    /// </summary>
    public class SearchProperty_OccupyMars : SearchProperty
    {

    }
}
