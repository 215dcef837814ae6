namespace TeltaTro.MelsaNex
{
    /// <summary>
    /// What the host knows about a MapBasic function (GetFcnInfo). It appears only in the signatures
    /// of the host's controller interfaces; the host fills it.
    /// </summary>
    public class MBFcnInfo
    {
    }
}
