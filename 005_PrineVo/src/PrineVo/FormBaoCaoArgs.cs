/*
 * Static entry points that start a `BCArgsBuilder`, either from a report form and its grid or from
 * a grid alone.
 */
using C1.Win.C1FlexGrid;
using TalriRo;
using static TalriRo.Utils;
using WelteRex;
using System.Resources;
namespace PrineVo
{
   public class FormBaoCaoArgs
    {
        public AdaGrid g{ get; set; }
        public SydaraFormBaoCao FormBC { get; set; }
        public static BCArgsBuilder Form(SydaraFormBaoCao form){

            return new BCArgsBuilder().form(form).g(form.g);
        }
        public static BCArgsBuilder grid(AdaGrid g)
        {
            return new BCArgsBuilder().g(g);
        }
 
    }
}
