/*
 * Declares key and text-change delegates whose signatures match KeyEventHandler,
 * KeyPressEventHandler and EventHandler; as distinct delegate types, their instances are not
 * interchangeable with those handlers.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel.Design;
using TalriRo;
using WelteRex;
using PrineVo.Forms;
using static Org.BouncyCastle.Math.EC.ECCurve;
using System.Drawing.Imaging;

namespace PrineVo
{
    public delegate void aaKeyDownHandler(object sender, KeyEventArgs e);
    public delegate void aaKeyUpHandler(object sender, KeyEventArgs e);
    public delegate void aaKeyPressHandler(object sender, KeyPressEventArgs e);

    public delegate void aaTextChangedEventHandler(object sender, EventArgs e);
}
