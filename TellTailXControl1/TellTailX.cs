namespace TellTailXControl1
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface: ITellTailX together with its events. A program declares its control as
    /// TellTailX; the runtime creates TellTailXClass for it.
    /// </summary>
    [ComImport, Guid("439EEAAF-24BC-400C-87AC-5FF115F41129"), CoClass(typeof(TellTailXClass))]
    public interface TellTailX : ITellTailX, ITellTailXEvents_Event
    {
    }
}
