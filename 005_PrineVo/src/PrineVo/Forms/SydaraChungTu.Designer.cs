namespace PrineVo.Forms
{
    partial class SydaraChungTu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Panel pnlBottom;
        public PrineVo.Controls.FlatTabControl tabFormInfo;
        public MetroFramework.Controls.MetroTabPage tabPageInfo;
        public MetroFramework.Controls.MetroTabPage tabPageMore;
        public System.Windows.Forms.ToolTip ToolTip1;
        public System.Windows.Forms.ContextMenuStrip ctmMenuMore;
        public FontAwesome.Sharp.IconMenuItem tlsSaveAs;
        private FontAwesome.Sharp.IconButton btnDeleteRow;
        private FontAwesome.Sharp.IconMenuItem tlsAttachment;
        public System.Windows.Forms.Label lbllinebottom;
        private System.Windows.Forms.Label lblLoading;
        private FontAwesome.Sharp.IconButton btnMoRong;
        protected FontAwesome.Sharp.IconButton btnSearch;
        public PrineVo.FlatGrid g;
        public PrineVo.Controls.Grid.FlatGridFooter gFooter;
        private FontAwesome.Sharp.SecondaryButton btnESC;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private FontAwesome.Sharp.NormalButton btnF9;
        private FontAwesome.Sharp.NormalButton btnF4;
        private FontAwesome.Sharp.NormalButton btnF3;
        private FontAwesome.Sharp.NormalButton btnF2;
        private FontAwesome.Sharp.IconMenuItem btnF5;
        private FontAwesome.Sharp.NormalButton btnF8;
        private FontAwesome.Sharp.IconMenuItem btnF7;
        private System.Windows.Forms.ToolStripSeparator tlsDeleteSeparator;
        private PrineVo.Controls.CustomFlowLayoutPanel pnlBtnMore;
        protected PrineVo.FlatSettingMenuStrip ctmFrmTemplate;
        public PrineVo.Controls.CustomFlowLayoutPanel pnTop;
        public PrineVo.Controls.CustomFlowLayoutPanel pnMore;
        public PrineVo.Controls.SydaraFieldGrid flpBottomLeft;
        public PrineVo.Controls.SydaraFieldGrid flpBottomRight;
        public PrineVo.Controls.SydaraFieldGrid flpTopLeft;
        public PrineVo.Controls.SydaraFieldGrid flpTopRight;
        protected System.Windows.Forms.Label lblLineHeader;
        private FontAwesome.Sharp.NormalButton btnPrevRow;
        private FontAwesome.Sharp.NormalButton btnNextRow;
    }
}
