using System.Windows.Controls;

namespace ZenveMex.UserControls
{
    /// <summary>
    /// The time scale above the guide grid's rows; its look comes from its template.
    /// </summary>
    public class TimeLine : Control
    {
    }
}
