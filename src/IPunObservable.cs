using UnityEngine;

/// <summary>
/// Defines the OnPhotonSerializeView method to make it easy to implement correctly for observation.
/// </summary>
/// \ingroup publicApi
public interface IPunObservable
{
    /// <summary>
    /// This method is used to calculate the state that gets sent to the server. In turn this passes the state on to the other clients.
    /// Based on whether the stream.isWriting, is determine where the value is written or read.
    /// 1). When writing the value is placed in to the stream variable, the value can be of any additional type.
    /// 2). When reading, the value stored inside of the stream is assigned to its corresponding value.
    /// Everything stored relevant to the state of the object in question MUST be implemented within in here.
    /// The objects PhotonViewID is automatically tagged on the stream object.
    ///
    /// \ingroup publicApi
    /// </summary>
    /// <param name='stream'>
    /// Stream that serializes data.
    /// </param>
    /// <param name='info'>
    /// Provides PhotonMessageInfo with sender, time, view and some Network Instantiation data.
    /// </param>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
