namespace Evlemex.OpenCoop.PlayFab.Friends
{
    /// <summary>
    /// Adding friends in playfab can be achived using PlayFabId, Email, Username, DisplayName
    /// </summary>

    public enum FriendIdType 
    {
        /// <summary>
        /// Members are 0 to 3 in this order; reordering changes any stored integer value.
        /// </summary>
        PlayFabId,
        Username,
        Email,
        DisplayName
    }
}
