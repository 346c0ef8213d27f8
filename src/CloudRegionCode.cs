using System;

/// <summary>
/// Enum of currently available(official) cloud servers for Photon Cloud. Set in PhotonServerSettings.HostType = ServerType.Cloud to use them.
/// </summary>
public enum CloudRegionCode { eu = 0, us = 1, asia = 2, jp = 3, au = 5, none = 4 }
