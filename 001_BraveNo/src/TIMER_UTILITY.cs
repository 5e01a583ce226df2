using System.Timers;
using System.Windows.Forms;

namespace BraveNo
{
/// <summary>
/// Users of the timer.
/// </summary>
    public enum TIMERUSERS{PointingOn, PointingOff, GetTemp, EDS_Default};
    /// <summary>
    /// Severity enum for messages.
    /// </summary>
    public enum SEVERITY { Message, Warning, Information, Error };
}
