/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observable scripts.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// <remarks>
    /// This method will be called in scripts that are assigned as Observed component of a PhotonView.
    /// Your code defines what is being serialized or deserialized, depending on the stream's writing state.
    /// </remarks>
    /// <seealso cref="PhotonStream"/>
    /// <seealso cref="PhotonMessageInfo"/>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
