// Written for the run under Mono: Mono's System.Drawing gives SystemColors.ActiveCaptionText as
// white (the classic theme's caption text), where Windows 10 and later give black; the program
// draws field labels and button captions in it on white, so under Mono they were not seen. Under
// Mono the color is set to black in System.Drawing's table of system colors; on .NET Framework
// nothing is changed.
using System;
using System.Drawing;
using System.Reflection;

namespace PrineVo
{
    public static class MonoSystemColors
    {
        public static void Apply()
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            var table = typeof(Color).Assembly.GetType("System.Drawing.KnownColorTable");
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            table?.GetMethod("EnsureColorTable", flags)?.Invoke(null, null);
            if (table?.GetField("s_colorTable", flags)?.GetValue(null) is int[] colors)
                colors[(int)KnownColor.ActiveCaptionText] = Color.Black.ToArgb();
        }
    }
}
