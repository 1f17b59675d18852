using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Forms;
using TalriRo;

namespace PrineVo.Controls.Attachment
{
    /// <summary>
    /// The attachments box placed on voucher and catalog screens: the UploadFile list bound to
    /// one voucher (ID1), with files kept under the "ChungTu" kind. SetPermission applies the
    /// screen's access rights: an ACL row for this control (by its Name) or, without one, the
    /// row of the save button btnF4 decides whether files may be added and removed; a hidden
    /// control row hides the box.
    /// </summary>
    public class AttachmentUploader : UploadFile
    {
        bool readOnly;

        public AttachmentUploader()
        {
            AttachmentAdded += (s, e) => ApplyReadOnly();
            AttachmentDeleted += (s, e) => ApplyReadOnly();
        }

        /// <summary>
        /// Caption of the title row (the only label placed directly on the control); an empty
        /// caption hides the title row.
        /// </summary>
        public string Label
        {
            get => ShowTitle ? TitleLabel?.Text ?? "" : "";
            set
            {
                var title = TitleLabel;
                if (title != null && !string.IsNullOrEmpty(value)) title.Text = value;
                ShowTitle = !string.IsNullOrEmpty(value);
            }
        }

        System.Windows.Forms.Label TitleLabel => Controls.OfType<System.Windows.Forms.Label>().FirstOrDefault();

        /// <summary>True when files can only be opened, not added or removed.</summary>
        public bool ReadOnly
        {
            get => readOnly;
            set { readOnly = value; ApplyReadOnly(); }
        }

        /// <summary>Shows the files attached to voucher id1 (empty id1 empties the list).</summary>
        public void LoadChungTu(string id1)
        {
            LoadData(id1, AttachmentKind.ChungTu);
            ApplyReadOnly();
        }

        public void SetPermission(SydaraFormChungTu form)
        {
            ApplyAcl(form?.MenuName);
        }

        public void SetPermission(SydaraFormEdit form)
        {
            ApplyAcl(form?.MenuName);
        }

        void ApplyAcl(string formName)
        {
            if (string.IsNullOrEmpty(formName)) return;
            DataTable acl;
            try
            {
                acl = TalriRo.Permission.PermissionFactory.GetDataPermission(GlobalRequest.Request.User, formName);
            }
            catch (Exception)
            {
                return;
            }
            if (acl == null || acl.Rows.Count == 0) return;
            DataRow Find(string name) => acl.Rows.Cast<DataRow>()
                .FirstOrDefault(r => string.Equals(r["ControlName"].ToText(), name, StringComparison.OrdinalIgnoreCase));
            var row = (string.IsNullOrEmpty(Name) ? null : Find(Name)) ?? Find("btnF4");
            if (row == null) return;
            bool visible = !row.Table.Columns.Contains("IsVisible") || row["IsVisible"].ToBool(true);
            bool enabled = !row.Table.Columns.Contains("IsEnabled") || row["IsEnabled"].ToBool(true);
            if (Find(Name) != null) Visible = visible;
            ReadOnly = !(visible && enabled);
        }

        /// <summary>Turns the choose / drop / delete buttons off (or back on) everywhere inside.</summary>
        void ApplyReadOnly()
        {
            AllowDrop = !readOnly;
            SetButtons(this, !readOnly);
        }

        static void SetButtons(Control parent, bool enabled)
        {
            foreach (Control c in parent.Controls)
            {
                if (c is ButtonBase || c is LinkLabel) c.Enabled = enabled;
                else if (c is System.Windows.Forms.Panel p) p.AllowDrop = enabled;
                if (c.HasChildren) SetButtons(c, enabled);
            }
        }
    }
}
