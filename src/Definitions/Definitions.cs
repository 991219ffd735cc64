namespace torneTec.EIF.Dataobject.Definitions.TSystem
{
    /// <summary>
    /// Flags of a target system, stored on the kernel object as uint.
    /// </summary>
    public enum Flags
    {
    }
}

namespace torneTec.EIF.Dataobject.Definitions.Application
{
}
