using System.Runtime.InteropServices;

namespace GradDlgXControl1
{
	/// <summary>
	/// Coclass interface: IGradDlgX together with its events. A program declares its control as
	/// GradDlgX; the runtime creates GradDlgXClass for it.
	/// </summary>
	[ComImport, Guid("8C077E32-8B58-450D-99B0-412BE912BEBB"), CoClass(typeof(GradDlgXClass))]
	public interface GradDlgX : IGradDlgX, IGradDlgXEvents_Event
	{
	}
}
