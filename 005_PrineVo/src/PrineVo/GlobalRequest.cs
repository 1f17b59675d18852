namespace PrineVo
{
    /// <summary>
    /// The signed-in session as one object (GlobalRequest.Request), for code that stamps who did
    /// what (user, employee, group, branch) or picks the caption language. Each property reads the
    /// live value of CurrentUser, so it follows a new sign-in or a language switch at once.
    /// </summary>
    public class GlobalRequest
    {
        public static GlobalRequest Request { get; } = new GlobalRequest();

        public string User => CurrentUser.User;
        public string NguoiTao => CurrentUser.NguoiTao;
        public string EmpID => CurrentUser.EmpID;
        public int GroupID => CurrentUser.GroupID;
        public string MaCNBP => CurrentUser.MaCNBP;
        public bool IsSuper => CurrentUser.IsSuper;
        public bool IsTrial => CurrentUser.IsTrial;
        public I18nLocale CurrentLocale => CurrentUser.CurrentLocale;

        /// <summary>"v" or "e", the language column of the caption tables.</summary>
        public string Language => CurrentUser.Language;

        /// <summary>
        /// Language of the captions written in the designer (Vietnamese), the text a missing
        /// translation falls back to.
        /// </summary>
        public string DefaultLange => "v";

        /// <summary>
        /// Branch code written to the audit tables; "TCT" (head office) unless set.
        /// </summary>
        public string Branch { get; set; } = "TCT";
    }
}
