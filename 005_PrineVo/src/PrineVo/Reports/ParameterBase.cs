using Dapper;
using PrineVo;
using TalriRo;
using PrineVo.Forms;
using Sydara.Lookups;
using PrineVo.Controls;
using FastReport;
using FastReport.Preview;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
namespace PrineVo.Reports
{
    /// <summary>
    /// T is the concrete builder type, so every fluent method can return (T)this and a chain keeps
    /// the subclass's own members. A subclass that passes some other class as T gets an
    /// InvalidCastException at the first (T)this.
    /// </summary>
    public abstract class ParameterBase<T> where T : ParameterBase<T>
    {
        // ========== Fluent API ==========

        /// <summary>
        /// Gắn tham sô full
        /// </summary>
        /// <param name="hasFromDate"></param>
        /// <param name="hasToDate"></param>
        /// <param name="hasLang"></param>
        /// <param name="hasUser"></param>
        /// <returns></returns>
        public T WithSystemParam(bool hasFromDate = false,bool hasToDate = false,bool hasLang = false,bool hasUser = false)
        {
            // Each flag adds its own parameter, in the order from-date, to-date, lang, user.
            // Insertion order matters because ShowBeforeDateRange(null) and ShowBeforeBtnF6(null)
            // act on the last added parameter.
            if (hasFromDate)
            {
                // The fixed names TuNgay and DenNgay, plus the from/to flags, mark these two
                // pickers as the report's date range. AddCustomDate leaves both flags off.
                this.Add(new ReportParamDatePicker(name: "TuNgay") { IsFromDateParam = true });
            }
            if (hasToDate)
            {
                this.Add(new ReportParamDatePicker(name: "DenNgay") { IsToDateParam = true });
            }
            if (hasLang)
            {
                // lang is added with a null value. This method sets nothing for it.
                this.Add(new ReportParam("lang", SqlDbType.NVarChar, (object)null));
            }
            if (hasUser)
            {
                // CurrentUser.User is read once, when the builder runs. A later change of user
                // does not update this parameter.
                this.Add(new ReportParam("User", SqlDbType.NVarChar, CurrentUser.User));
            }
            return (T)this;
        }
        /// <summary>
        /// Set default value cho parameter — không dùng IsNull(@param, default) trong store
        /// </summary>
        public T WithDefaultValue(string paramName, object defValue)
        {
            // Only the first parameter whose name matches is changed. An unknown name is ignored
            // without error, so this must be called after the parameter has been added.
            var param = this.Parameters.Where(p => p.Name.Is(paramName)).FirstOrDefault();
            if (param != null) param.Value = defValue;
            return (T)this;
        }

        /// <summary>
        /// Điều khiển vị trí param trên toolbar — ShowBeforeDateRange.
        /// Mặc định: phía sau DateRange (range → param). Gọi hàm này để đảo: param → range.
        /// Nếu paramName = null → áp dụng param cuối cùng (mặc định).
        /// </summary>
        public T ShowBeforeDateRange(string paramName = null)
        {
            // With no name this takes the last parameter of any kind, hidden ones included.
            // ShowBeforeBtnF6 instead takes the last parameter that has a control.
            var param = string.IsNullOrEmpty(paramName)
                ? this.Parameters.LastOrDefault()
                : this.Parameters.FirstOrDefault(p => p.Name.Is(paramName));
            if (param != null)
            {
                // The two placement flags are kept mutually exclusive: setting one always clears
                // the other.
                param.ShowBeforeDateRange = true;
                param.ShowBeforeBtnF6 = false;
            }
            return (T)this;
        }

        /// <summary>
        /// Điều khiển vị trí param trên toolbar — ShowBeforeBtnF6.
        /// Mặc định: phía trước F6 (params trước, F6 cuối). Gọi hàm này để params hiện sau F6.
        /// Nếu paramName = null → áp dụng param cuối cùng (mặc định).
        /// Tham số width: set ToolbarWidth cho combobox (0 = không set, giữ giá trị hiện tại).
        /// </summary>
        public T ShowBeforeBtnF6(string paramName = null, int width = 0)
        {
            // A name that is not found leaves everything unchanged. With no name, hidden
            // parameters (HasControl false) are skipped, so a trailing AddHidden does not steal
            // the placement.
            var param = string.IsNullOrEmpty(paramName)
                ? this.Parameters.LastOrDefault(p => p.HasControl)
                : this.Parameters.FirstOrDefault(p => p.Name.Is(paramName));
            if (param != null)
            {
                param.ShowBeforeBtnF6 = true;
                param.ShowBeforeDateRange = false;
                // A width of 0 or less keeps the current ToolbarWidth.
                if (width > 0) param.ToolbarWidth = width;
            }
            return (T)this;
        }

        /// <summary>
        /// List order is insertion order. Duplicate names are not rejected, and lookups by name
        /// only ever reach the first one.
        /// </summary>
        public List<IReportParam> Parameters { get; set; } = new List<IReportParam>();
        public T Add(IReportParam param)
        {
            Parameters.Add(param);
            return (T)this;
        }

        /// <summary>
        /// No label or control is given, only a name, type and fixed value.
        /// </summary>
        public T AddHidden(string paramName, SqlDbType dbType, object defaultValue = null)
        {
            Parameters.Add(new ReportParam(paramName, dbType, defaultValue));
            return (T)this;
        }

        /// <summary>
        /// The value comes from getControl, which is handed the ReportDef, instead of from a fixed
        /// default.
        /// </summary>
        public T AddParam(string paramName, SqlDbType dbType, Func<ReportDef, object> getControl)
        {
            Parameters.Add(new ReportParam(paramName, dbType, getControl));
            return (T)this;
        }

        public T AddNoneParamCombo(string paramName, string label, Func<DataTable> action)
        {
            // IsNoneParam is set. Nothing else is configured besides the label and the source
            // delegate.
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { IsNoneParam = true, GetSource = action });
            return (T)this;

        }

        public T AddCombo(string paramName, string label, string storeName, bool hasLangParam = true, object value = null)
        {
            // The rows come from the named stored procedure. value is stored as the preselected
            // Value.
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { StoreName = storeName, HasLangParam = hasLangParam, Value = value });
            return (T)this;
        }
        /// <summary>
        /// Add DynaCombobBox dạng Source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="GetSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddCombo(string paramName, string label, Func<DataTable> GetSource,SqlDbType dbType = SqlDbType.NVarChar)
        {
            // This variant inserts a blank row (InsertRowNull true). AddComboInt and AddComboText
            // insert none.
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { DbType = dbType, GetSource = GetSource, InsertRowNull = true });
            return (T)this;
        }

        /// <summary>
        /// Combobox configure builder — thay thế AddCombo(name, label, Func&lt;DataTable&gt;, dbType)
        /// Không bắt buộc phải có config. Sử dụng configure để optional settings
        /// </summary>
        public T AddCombo(string paramName, string label, Action<ReportParamComboBox> configure = null)
        {
            // The defaults are assigned before configure runs, so configure can override DbType
            // and InsertRowNull.
            var cbo = new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null)
            {
                DbType = SqlDbType.NVarChar,
                InsertRowNull = true
            };
            // configure runs before the combo is added to Parameters. A null configure leaves the
            // defaults as they are.
            configure?.Invoke(cbo);
            Add(cbo);
            return (T)this;
        }

        /// <summary>
        /// Combobox lookup từ hệ thống — resolve type qua ViewProvider.GetLookupKey,
        /// fallback sang ViewProvider.GetLookupType.
        /// </summary>
        public T AddLookup(string paramName, string label, LookupType lkType)
        {
            // GetLookupKey is tried first, and GetLookupType is used only when it returns null.
            // With no ViewProvider.Instance both are null and LookupKey ends up null.
            var vpType = ViewProvider.Instance?.Lookup.GetLookupKey(lkType);
            Type keyType = vpType ?? ViewProvider.Instance?.Lookup.GetLookupType(lkType);
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            });
            return (T)this;
        }

        /// <summary>
        /// Combobox lookup — resolve trực tiếp qua LookupRegistry (không cần ViewProvider).
        /// Nếu không truyền label thì lấy Label trong LookupDefinition.
        /// </summary>
        public T AddLookupKey(string paramName, string label, Type lookupKey)
        {
            // def can be null for an unregistered key. In that case a blank label stays null.
            var def = Sydara.Lookups.LookupRegistry.GetDefinition(lookupKey);
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                Label = string.IsNullOrWhiteSpace(label) ? def?.Label : label,
                InsertRowNull = true
            });
            return (T)this;
        }

        /// <summary>
        /// Passing a null label makes the label come from the LookupDefinition.
        /// </summary>
        public T AddLookupKey(string paramName, Type lookupKey) => AddLookupKey(paramName, null, lookupKey);
        /// <summary>
        /// Dynamic MultiComboBox dạng Source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="GetSource"></param>        
        /// <returns></returns>
        public T AddMultiCombo(string paramName, string label, Func<DataTable> GetSource)
        {
            Add(new ReportParamMultiComboBox(name: paramName, label: label, insertRowNull: true) { GetSource = GetSource });
            return (T)this;
        }
        /// <summary>
        /// Add DynaCombobBox (Key = INt) dạng source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="defaultValue"></param>
        /// <param name="GetSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddComboInt(string paramName, string label, int defaultValue, Func<DataTable> GetSource, SqlDbType dbType = SqlDbType.Int)
        {
            // No blank row is inserted. defaultValue, which is an int, is stored as the
            // preselected Value.
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { DbType = dbType, GetSource = GetSource, InsertRowNull = false, Value = defaultValue });
            return (T)this;
        }
        /// <summary>
        /// Param dạng Donwlist 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="defaultValue"></param>
        /// <param name="getSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddDropdown(string paramName, string label, object defaultValue, Func<DataTable> getSource, SqlDbType dbType = SqlDbType.Int)
        {
            Add(new ReportParamDropdown(paramName, label, defaultValue, getSource, dbType));
            return (T)this;
        }
        /// <summary>
        /// Param dạng Donwlist không cần defaultvalue
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="getSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddDropdown(string paramName, string label,  Func<DataTable> getSource, SqlDbType dbType = SqlDbType.Int)
        {
            // Forwards with a null default value.
            return AddDropdown(paramName, label, null, getSource,dbType);
        }
        /// <summary>
        /// Dùng làm button btn_XXXX liệt kê dạng menu click
        /// ({ Type = "SANXUAT", Name = "SẢN XUẤT" },
        /// { Type = "KETOAN", Name = "KẾ TOÁN" },)
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="defaultValue"></param>
        /// <param name="getSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddDropdownButton(string paramName, string label, object defaultValue, Func<DataTable> getSource, SqlDbType dbType = SqlDbType.Int)
        {
            // This builds exactly the same ReportParamDropdown as AddDropdown. Nothing here sets
            // it apart as a button.
            return AddDropdown(paramName, label, defaultValue, getSource, dbType);
        }
        /// <summary>
        /// Add DynaCombobBox (Key = INt) dạng source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="defaultValue"></param>
        /// <param name="GetSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddComboInt(string paramName, string label, int defaultValue, Func<DataTable> GetSource, Action<ReportParamComboBox> configure, SqlDbType dbType = SqlDbType.Int)
        {
            // The defaults are the same as the other AddComboInt, and configure is applied after
            // them.
            var cbo = new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null)
            {
                DbType = dbType,
                GetSource = GetSource,
                InsertRowNull = false,
                Value = defaultValue
            };
            // configure runs after Value and InsertRowNull are set, so it can replace both.
            configure?.Invoke(cbo);
            Add(cbo);
            return (T)this;
        }
        /// <summary>
        /// Add DynaCombobBox (Key = INt) dạng source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="defaultValue"></param>
        /// <param name="GetSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddComboInt(string paramName, string label, Func<DataTable> GetSource, SqlDbType dbType = SqlDbType.Int)
        {
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { DbType = dbType, GetSource = GetSource, InsertRowNull = false });
            return (T)this;
        }
        /// <summary>
        /// Add DynaCombobBox (Key = chuỗi) dạng source
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="GetSource"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public T AddComboText(string paramName, string label, Func<DataTable> GetSource, SqlDbType dbType = SqlDbType.NVarChar)
        {
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { DbType = dbType, GetSource = GetSource, InsertRowNull = false });
            return (T)this;
        }

        public T AddCombo(string paramName, string label, string storeName, string argName, SqlDbType argDbType, object argValue = null)
        {
            // HasLangParam is always true here. argName, argDbType and argValue are attached to
            // the combo as an extra argument for storeName.
            Add(new ReportParamComboBox(name: paramName, label: label, insertRowNull: true, lookupkey: null) { StoreName = storeName, HasLangParam = true }.AddParam(argName, argDbType, argValue));
            return (T)this;
        }

        public T AddSystemDate(string paramName, bool isFrom = false, bool isTo = false)
        {
            // Both flags may be passed as true. Nothing here prevents one picker being marked as
            // both ends.
            return Add(new ReportParamDatePicker(name: paramName) { IsFromDateParam = isFrom, IsToDateParam = isTo });
        }

        public T AddCustomDate(string paramName, string label, object value = null)
        {
            // Both range flags are false, so this picker is never part of the from/to range.
            return Add(new ReportParamDatePicker(name: paramName) { IsFromDateParam = false, IsToDateParam = false, Label = label, Value = value });
        }
        public T AddCheckbox(string paramName, string label, int defaultValue = 0, SqlDbType dbType = SqlDbType.Int)
        {
            // The int default goes into CheckedValue, not Value.
            ReportParameterCheckbox cls = new ReportParameterCheckbox(paramName, label, dbType) { Label = label, CheckedValue = defaultValue };

            return Add(cls);
        }
        public T AddTimePicker(string paramName, string label, object value = null, SqlDbType dbType = SqlDbType.DateTime)
        {
            ReportParameterTime cls = new ReportParameterTime(paramName, dbType) { Label = label, Value = value };

            return Add(cls);
        }
        /// <summary>
        /// Add textbox parameter Text
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="dbType"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T AddTextbox(string paramName, string label, SqlDbType dbType = SqlDbType.NVarChar, string defaultValue = "")
        {
            // The default value is an empty string, not null.
            ReportParamTextBox cls = new ReportParamTextBox(paramName, dbType) { Label = label, Value = defaultValue };
            return Add(cls);
        }
        /// <summary>
        /// Add textbox parameter NUMBER
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="dbType"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public T AddNumber(string paramName, string label, SqlDbType dbType = SqlDbType.Int, AdaTxtFormat fromattype = AdaTxtFormat.SoLuong, string defaultValue = "")
        {
            // The default value is a string even when dbType is numeric. An empty string is the
            // default.
            ReportParamNumber cls = new ReportParamNumber(paramName, dbType) { Label = label, Value = defaultValue, FormatType = fromattype };
            return Add(cls);
        }

        // 5.Giá trị dạng ComboBox

        /// <summary>
        /// Loại xem
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public T ComboLoaiXem(string paramName = "Type", string label = "Loại xem", string valueType = "")
        {
            // valueType is sent as @cboName, which tells the shared procedure which code list to
            // return.
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_cboType", argName: "@cboName", argDbType: SqlDbType.NVarChar, argValue: valueType);
        }
        /// <summary>
        /// Chọn Kho khi cần hiển thị cho người dùng - Key Int. Mặc định lựa chọn lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public T ComboKhoHang(string paramName = "MaKho", string label = "Kho hàng", string value = "", bool lazyLoad = true)
        {
            // This uses GetLookupType only, unlike AddLookup, which tries GetLookupKey first.
            // value and lazyLoad do not affect the combo built here.
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.Kho);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }

        public T MultiComboKhoHang(string paramName = "MaKho", string label = "Kho hàng", string value = "")
        {
            // The lambda runs when the source is fetched. Language and user are therefore read at
            // load time, not at build time. @Type is passed as SmallInt 1.
            return this.AddMultiCombo(paramName, label, () =>
                     Db.FetchTable("S00S_GetCodeName_KhoHang", "@lang", SqlDbType.NVarChar, CurrentUser.Language, "@User", SqlDbType.NVarChar, CurrentUser.User, "@Type", SqlDbType.SmallInt, 1));
        }
        /// <summary>
        /// Chọn HangHoa khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboMaHang(string paramName = "MaHang", string label = "Mã hàng", string value = "", bool lazyLoad = true)
        {
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.HangHoa);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }

        /// <summary>
        /// Chọn thanh pham khi cần hiển thị cho người dùng - Key INt.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboMaTP(string paramName = "MaTP", string label = "Mã TP", string value = "")
        {
            // The command text is built inside the lambda, so CurrentUser.Language is read each
            // time the source loads.
            return this.AddCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_ThanhPham '{CurrentUser.Language}'"), SqlDbType.NVarChar);
        }
        /// <summary>
        /// Chọn NVL khi cần hiển thị cho người dùng - Key INt.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboMaNVL(string paramName = "MaNVL", string label = "Mã NVL", string value = "")
        {
            return this.AddCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_NVL '{CurrentUser.Language}'"), SqlDbType.NVarChar);
        }

        public T MultiComboMaHang(string paramName = "MaHang", string label = "Mã hàng", string value = "")
        {
            // The language is embedded in the command text when the source loads.
            return this.AddMultiCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeNhame_HangHoa '{CurrentUser.Language}'"));
        }

        public T ComboHinhThucTT(string paramName = "HinhThucTT", string label = "Hình thức thanh toán", string value = "")
        {
            // The procedure gets two arguments: the language and an empty string.
            return this.AddCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_HinhThucTT '{CurrentUser.Language}',''"), SqlDbType.NVarChar);
        }

        public T MultiComboHinhThucTT(string paramName = "HinhThucTT", string label = "Hình thức thanh toán", string value = "")
        {
            // Same command text as ComboHinhThucTT, but as a multi-select.
            return this.AddMultiCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_HinhThucTT '{CurrentUser.Language}',''"));
        }
        /// <summary>
        /// Index Params để phân biệt nhiều vị trí kho
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="bindSource"></param>
        /// <returns></returns>
        public T ComboViTriKho(string paramName = "ViTriKho", string label = "Vị trí kho", params string[] bindSource)
        {
            // Forwards with lazyLoad true. bindSource may be empty.
            return ComboViTriKho(paramName, label, true, bindSource);
        }

        public T ComboViTriKho(string paramName, string label, bool lazyLoad, params string[] bindSource)
        {
            return this.AddCombo(paramName: paramName, label: label, cbo =>
            {
                // A null or empty @MaKho removes the warehouse filter. Rows with Huy set are
                // always excluded, and extra columns MaDay, MaTang and MaKe are returned after
                // Code and Name.
                cbo.StoreName = "SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE ISNULL(Huy,0) = 0 and (MaKho=@MaKho or @MaKho is null or @MaKho = '')";
                cbo.DbType = SqlDbType.NVarChar;
                // bindSource is handed to BindParam as given, including an empty array when no
                // names were passed.
                cbo.BindParam(bindSource);
                cbo.InsertRowNull = true;
            });
        }
        /// <summary>
        /// Chọn nhóm hàng khi cần hiển thị cho người dùng - Key int. Có thêm trường All
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNhomHang(string paramName = "NhomHang", string label = "Nhóm hàng", string value = "", bool lazyLoad = true)
        {
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhomHang);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }

        public T MultiComboMau(string paramName = "MaMau", string label = "mã màu", string value = "")
        {
            if(!ThamSoHeThong.QLColorItem)
            {
                return (T)this;
            }
            return AddMultiCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_MauSac"));
        }
        public T MultiComboSize(string paramName = "MaSize", string label = "mã size", string value = "")
        {
           return AddMultiCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_Size"));            
        }
        public T MultiComboNhomHang(string paramName = "NhomHang", string label = "nhóm hàng", string value = "")
        {
            return AddMultiCombo(paramName, label, () => Db.FetchTable($"S00S_GetCodeName_NhomHang '{CurrentUser.Language}'"));
        }
        /// <summary>
        /// Chọn KH khi cần hiển thị cho người dùng - Key INt - Lazyload mặc định 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboMaKH(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.KhachHang);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Nha cung cap khi cần hiển thị cho người dùng - Key INt. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNCC(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            // IsQLVanChuyen is read once, when the builder runs, and switches the lookup from
            // suppliers to any business party.
            LookupType lkType = (ThamSoHeThong.IsQLVanChuyen) ? LookupType.DoiTuong : LookupType.NhaCungCap;
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(lkType);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn đối tượng KD khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboDoiTuong(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            // The lookup type is DoiTuong, but the default name and label are the same as
            // ComboMaKH's.
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.DoiTuong);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Nhóm KH khi cần hiển thị cho người dùng - Key int. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNhomKH(string paramName = "NhomKH", string label = "Nhóm khách hàng", string value = "", bool lazyLoad = true)
        {
            // No LookupKey is set. The rows come from GetSource, with the language read at load
            // time.
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable($"S00S_GetCodeNhame_NhomKH '{CurrentUser.Language}'"),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Số Lot khi cần hiển thị cho người dùng - Key int. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboLotDate(string paramName = "IdLot", string label = "Số Lot", string value = "", bool lazyLoad = true)
        {
            // Lot rows come from GetSource, with the language read at load time.
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable($"S00S_GetCodeNhame_LotDate '{CurrentUser.Language}'"),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Index Params để phân biệt nhiều mã hàng trong combo
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="bindSource"></param>
        /// <returns></returns>
        public T ComboIdLot(string paramName = "IdLot", string label = "Số Lot", params string[] bindSource)
        {
            // Forwards with lazyLoad true. bindSource may be empty.
            return ComboIdLot(paramName, label, true, bindSource);
        }

        public T ComboIdLot(string paramName, string label, bool lazyLoad, params string[] bindSource)
        {
            return this.AddCombo(paramName: paramName, label: label, cbo =>
            {
                // Only 'Nhap' rows are listed. A null or empty @MaKho or @ViTriKho drops that
                // filter, and HanDung, NgayLap and ID2 are returned after Code and Name.
                cbo.StoreName = "SELECT IdLot AS Code, SoLot AS [Name],HanDung,NgayLap,ID2 FROM dbo.S10T_SoHangHoa WITH(NOLOCK) WHERE LoaiNX = 'Nhap' and (MaKho=@MaKho or @MaKho is null or @MaKho = '') and (ViTriKho = @ViTriKho or @ViTriKho is null or @ViTriKho = '') ";
                cbo.DbType = SqlDbType.NVarChar;
                // The names in bindSource are given to BindParam, and the query above reads @MaKho
                // and @ViTriKho.
                cbo.BindParam(bindSource);
                cbo.InsertRowNull = true;
            });
        }
        /// <summary>
        /// Chọn Mã màu khi cần hiển thị cho người dùng - Key int. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboMauSac(string paramName = "MaMau", string label = "Màu sắc", string value = "", bool lazyLoad = true)
        {
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeName_MauSac "),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Size khi cần hiển thị cho người dùng - Key int. Mặc định lazyload 
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboSize(string paramName = "MaSize", string label = "Size", string value = "", bool lazyLoad = true)
        {
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeName_Size "),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn NV khi cần hiển thị cho người dùng - Key Int
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNhanVien(string paramName = "MaNV", string label = "Nhân viên", string value = "", bool lazyLoad = true)
        {
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn NVLap NV khi cần hiển thị cho người dùng - Key Int
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNVLapPhieu(string paramName = "NVLapPhieu", string label = "N.Viên lập phiếu", string value = "", bool lazyLoad = true)
        {
            // Same NhanVien lookup as ComboNhanVien. Only the parameter name and label differ.
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn NVKD NV khi cần hiển thị cho người dùng - Key Int
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNVKD(string paramName = "NVKD", string label = "N.Viên kinh doanh", string value = "", bool lazyLoad = true)
        {
            // Same NhanVien lookup as ComboNhanVien. Only the parameter name and label differ.
            Type keyType = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = keyType,
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Đơn vị tính khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboDVT(string paramName = "MaDVT", string label = "Đơn vị tính", string value = "", bool lazyLoad = true)
        {
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable($"S00S_GetCodeName_DVT"),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn ChiPhi khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboChiPhi(string paramName = "MaPhi", string label = "Mã phí", string value = "", bool lazyLoad = true)
        {
            ReportParamComboBox cboAttach = new ReportParamComboBox(paramName, label, insertRowNull: true)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable($"S00S_GetCodeNhame_ChiPhi '{CurrentUser.Language}'"),
                InsertRowNull = true
            };
            return this.Add(cboAttach);
        }
        /// <summary>
        /// Chọn Mã dự án  khi cần hiển thị cho người dùng - Key Int
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboDuAn(string paramName = "MaDA", string label = "Dự án")
        {
            // Goes through AddLookup, so GetLookupKey is tried before GetLookupType.
            return this.AddLookup(paramName, label, LookupType.DuAn);
        }

        public T ComboHopDong(string paramName = "MaHopDong", string label = "Hợp đồng", string value = "")
        {
            return this.AddLookup(paramName, label, LookupType.HopDong);
        }
        public T ComboBoPhan(string paramName = "MaBP", string label = "Bộ phận", string value = "")
        {
            return this.AddLookup(paramName, label, LookupType.BoPhan);
        }

        /// <summary>
        /// Chọn Chi nhánh  khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboChiNhanh(string paramName = "MaCN", string label = "Chi nhánh", string value = "")
        {
            // value becomes the preselected Value, and the language argument is included.
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeNhame_ChiNhanh", hasLangParam: true, value: value);
        }

        /// <summary>
        /// Chọn Checkbox hủy phiếu - Key Int
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T CheckboxHuy(string paramName = "Huy", string label = "Xem các phiếu đã hủy")
        {
            // Unchecked by default (CheckedValue 0), with Int as the db type.
            return this.AddCheckbox(paramName: paramName, label: label, 0);
        }
        /// <summary>
        /// Chọn tuyến giao hàng khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboTuyenGH(string paramName = "MaTuyenGH", string label = "Tuyến giao hàng", string value = "")
        {
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_TuyenGH", hasLangParam: true, value: value);
        }
        /// <summary>
        /// Chọn NoiNhan giao hàng khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNoiNhan(string paramName = "NoiNhan", string label = "Nơi Nhận", string value = "")
        {
            // ComboNoiNhan and ComboNoiGiao use the same procedure and differ only in name and
            // label.
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_NoiGN", hasLangParam: true, value: value);
        }
        /// <summary>
        /// Chọn NoiGiao giao hàng khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboNoiGiao(string paramName = "NoiGiao", string label = "Nơi Giao", string value = "")
        {
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_NoiGN", hasLangParam: true, value: value);
        }
        /// <summary>
        /// Chọn LoaiXe khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboLoaiXe(string paramName = "LoaiXe", string label = "Loại xe", string value = "")
        {
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_LoaiXe", hasLangParam: true, value: value);
        }
        /// <summary>
        /// Chọn LoaiXe khi cần hiển thị cho người dùng - Key Int. Mặc định lazyload
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="lazyLoad"></param>
        /// <returns></returns>
        public T ComboTaiXe(string paramName = "TaiXe", string label = "Tài Xế", string value = "")
        {
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_TaiXe", hasLangParam: true, value: value);
        }

        public T ComboSoXe(string paramName = "SoXe", string label = "Số xe", string value = "")
        {
            // @isMooc is sent as the string "0" (NVarChar). The value parameter is not passed on.
            return this.AddCombo(paramName: paramName, label: label, storeName: "S00S_GetCodeName_SoXe", argName: "@isMooc", argDbType: SqlDbType.NVarChar, argValue: "0");
        }
    }
}
