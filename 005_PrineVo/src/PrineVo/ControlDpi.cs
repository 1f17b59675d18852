// Written for the run under Mono: Control.DeviceDpi (.NET Framework 4.7) is missing from Mono's
// Windows Forms, and a call to it throws MissingMethodException there; the DPI of the screen is read
// instead. On .NET Framework the control's own DeviceDpi is returned.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace PrineVo
{
    public static class ControlDpi
    {
        public static int GetDeviceDpi(this Control control)
        {
            try
            {
                return Read(control);
            }
            catch (MissingMethodException)
            {
                using (var g = control.CreateGraphics())
                    return (int)Math.Round(g.DpiX);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int Read(Control control) => control.DeviceDpi;
    }
}
