/*
 * Declares a delegate that maps a field string to a Windows Forms Control.
 */
namespace PrineVo
{
    public delegate System.Windows.Forms.Control FormGetControl(string field);
}
