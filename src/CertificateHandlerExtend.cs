using UnityEngine.Networking;

/// <summary>
/// Accepts every server certificate; used on old Android versions whose certificate store lacks
/// the current roots.
/// </summary>
public class CertificateHandlerExtend : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        return true;
    }
}
