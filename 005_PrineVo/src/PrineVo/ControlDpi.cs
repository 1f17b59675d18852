// Written for the run under Mono: Control.DeviceDpi and Control.LogicalToDeviceUnits (.NET Framework
// 4.7) are missing from Mono's Windows Forms, and a call to them throws MissingMethodException there;
// the DPI of the screen is read instead. On .NET Framework the control's own members are used.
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

        public static int LogicalToDeviceUnits(this Control control, int value)
        {
            try
            {
                return ReadUnits(control, value);
            }
            catch (MissingMethodException)
            {
                return (int)Math.Round(value * GetDeviceDpi(control) / 96.0);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int ReadUnits(Control control, int value) => control.LogicalToDeviceUnits(value);
    }
}
