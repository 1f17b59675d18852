/*
 * Builds the list of report filter parameters through a fluent API. Each method creates an
 * IReportParam, such as a date picker, combo box, multi-combo, checkbox, text or number box, or a
 * plain valued parameter, then appends it to Parameters and returns the derived builder so calls
 * can chain. Combo data comes from one of three places: a lookup key from ViewProvider or
 * LookupRegistry, a procedure name or SQL text in StoreName, or a delegate that fetches a
 * DataTable through Db when invoked. Parameters keep the order in which they were added.
 * WithDefaultValue can only reach entries already in the list, so a default must be set after the
 * matching Add.
 */
using Sydara.Lookups;
using PrineVo.Forms;
using PrineVo.Module.Reports;
using SydaraModel.Controllers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo.Reports
{
    /// <summary>
    /// The self-referencing constraint lets every builder method return the derived type, so a
    /// chain like new X().AddCombo(...).CheckboxHuy() keeps access to X's own members. The cast
    /// goes through object because C# will not convert this to T directly. If a subclass names some
    /// other ParameterBase type as T, each such cast throws InvalidCastException at run time.
    /// </summary>
    public abstract class ParameterBase<T>where T: ParameterBase<T>
    {
        /// <summary>
        /// Each flag appends at most one parameter, in a fixed order: from-date, to-date, lang,
        /// then User. Passing no arguments adds nothing and just returns the builder.
        /// </summary>
        public T WithSystemParam(bool hasFromDate = false, bool hasToDate = false, bool hasLang = false, bool hasUser = false)
        {
            if (hasFromDate)
            {
                Add(new ReportParamDatePicker("TuNgay") { IsFromDateParam = true });
            }
            if (hasToDate)
            {
                Add(new ReportParamDatePicker("DenNgay") { IsToDateParam = true });
            }
            if (hasLang)
            {
                // The lang parameter is added with a null value rather than the current language.
                Add(new ReportParam("lang", SqlDbType.NVarChar, (object)null));
            }
            if (hasUser)
            {
                // CurrentUser.User is read once, when the builder runs, and stored as the value.
                // The delegate-based combos below read CurrentUser each time their source is
                // fetched.
                Add(new ReportParam("User", SqlDbType.NVarChar, CurrentUser.User));
            }
            return (T)(object)this;
        }

        /// <summary>
        /// Changes only the first parameter whose Name matches paramName under CoreCols.Is. If no
        /// parameter matches, nothing happens and no error is raised. A parameter added later under
        /// that name is not affected.
        /// </summary>
        public T WithDefaultValue(string paramName, object defValue)
        {
            var param = Parameters
                .Where(p => TalriRo.CoreCols.Is(p.Name, paramName))
                .FirstOrDefault();
            if(param != null)
            {
                param.Value = defValue;
            }
            return (T)(object)this;
        }

        /// <summary>
        /// Public and settable, so assigning a new list throws away everything the chain has added
        /// so far.
        /// </summary>
        public List<IReportParam> Parameters { get; set; } = new List<IReportParam>();

        /// <summary>
        /// Does not check for duplicates. Two parameters with the same name both stay in the list,
        /// and WithDefaultValue only ever reaches the first of them.
        /// </summary>
        public T Add(IReportParam param)
        {
            Parameters.Add(param);
            return (T)(object)this;
        }

        /// <summary>
        /// Creates a plain ReportParam carrying a fixed value instead of one of the control types.
        /// </summary>
        public T AddHidden(string paramName, SqlDbType dbType, object defaultValue = null)
        {
            Parameters.Add(new ReportParam(paramName, dbType, defaultValue));
            return (T)(object)this;
        }

        /// <summary>
        /// The value is produced by the delegate from a ReportDef, not stored up front.
        /// </summary>
        public T AddParam(string paramName, SqlDbType dbType, Func<ReportDef, object> getControl)
        {
            Parameters.Add(new ReportParam(paramName, dbType, getControl));
            return (T)(object)this;
        }

        public T AddNoneParamCombo(string paramName, string label, Func<System.Data.DataTable> action)
        {
            // IsNoneParam marks the combo, and its rows come from the given delegate.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                IsNoneParam = true,
                GetSource = action,
            });
            return (T)(object)this;
        }

        public T AddCombo(string paramName,
            string label,
            string storeName,
            bool hasLangParam = true,
            object value = null)
        {
            // The combo's rows are named by storeName. HasLangParam defaults to true, and value
            // becomes the initial selection.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                StoreName = storeName,
                HasLangParam = hasLangParam,
                Value = value,
            });
            return (T)(object)this;
        }

        public T AddCombo(string paramName,
            string label,
            Func<System.Data.DataTable> GetSource,
            SqlDbType dbType = SqlDbType.NVarChar)
        {
            // Adds a null row at the top of the list (InsertRowNull), unlike AddComboInt and
            // AddComboText, which turn it off.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = dbType,
                GetSource = GetSource,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T AddCombo(string paramName,
            string label,
            Action<ReportParamComboBox> configure = null)
        {
            // The defaults are set before configure runs, so configure can override DbType or
            // InsertRowNull. A null configure just keeps the defaults.
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                InsertRowNull = true
            };
            configure?.Invoke(cbo);
            Add(cbo);
            return (T)(object)this;
        }

        public T AddLookup(string paramName, string label, LookupType lkType)
        {
            // Tries GetLookupKey first and falls back to GetLookupType only when that returns
            // null. When ViewProvider.Instance is null, both give null and the combo is added with
            // no LookupKey.
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupKey(lkType)
                ?? ViewProvider.Instance?.Lookup.GetLookupType(lkType);

            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T AddLookupKey(string paramName, string label, Type lookupKey)
        {
            // LookupRegistry.GetDefinition is used only to fill in a missing label. For example,
            // AddLookupKey("MaKho", someType) passes a null label, so the combo takes def.Label,
            // or null when no definition is registered.
            var def = LookupRegistry.GetDefinition(lookupKey);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                Label = !string.IsNullOrWhiteSpace(label) ? label : def?.Label,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T AddLookupKey(string paramName, Type lookupKey)
            => AddLookupKey(paramName, null, lookupKey);

        /// <summary>
        /// Uses ReportParamMultiComboBox instead of the single-choice combo, with rows taken from
        /// the delegate.
        /// </summary>
        public T AddMultiCombo(string paramName, string label, Func<System.Data.DataTable> GetSource)
        {
            Add(new ReportParamMultiComboBox(paramName, label, true)
            {
                GetSource = GetSource,
            });
            return (T)(object)this;
        }


        public T AddComboInt(string paramName,
            string label,
            int defaultValue,
            Func<System.Data.DataTable> GetSource,
            SqlDbType dbType = SqlDbType.Int)
        {
            // InsertRowNull is false and defaultValue is preselected, so the combo starts with a
            // real entry rather than a null row.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = dbType,
                GetSource = GetSource,
                InsertRowNull = false,
                Value = defaultValue
            });
            return (T)(object)this;
        }

        public T AddComboInt(string paramName,
            string label,
            Func<System.Data.DataTable> GetSource,
            SqlDbType dbType = SqlDbType.Int)
        {
            // Same as the overload above, but no initial Value is set.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = dbType,
                GetSource = GetSource,
                InsertRowNull = false
            });
            return (T)(object)this;
        }

        public T AddComboText(string paramName,
            string label,
            Func<System.Data.DataTable> GetSource,
            SqlDbType dbType = SqlDbType.NVarChar)
        {
            // Text-typed counterpart of AddComboInt, also without the null row.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = dbType,
                GetSource = GetSource,
                InsertRowNull = false
            });
            return (T)(object)this;
        }

        public T AddCombo(string paramName,
            string label,
            string storeName,
            string argName,
            SqlDbType argDbType,
            object argValue = null)
        {
            // The store is given one extra argument, argName with argValue, through AddParam on
            // the combo. HasLangParam is always true here.
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                StoreName = storeName,
                HasLangParam = true,
            }.AddParam(argName, argDbType, argValue));
            return (T)(object)this;
        }

        public T AddSystemDate(string paramName, bool isFrom = false, bool isTo = false)
        {
            // isFrom and isTo set the same flags that WithSystemParam uses, but for any parameter
            // name.
            return Add(new ReportParamDatePicker(paramName)
            {
                IsFromDateParam = isFrom,
                IsToDateParam = isTo
            });
        }

        public T AddCustomDate(string paramName, string label, object value = null)
        {
            // Both system-date flags are cleared, so this picker is an ordinary date field with
            // its own label and value.
            return Add(new ReportParamDatePicker(paramName)
            {
                IsFromDateParam = false,
                IsToDateParam = false,
                Label = label,
                Value = value,
            });
        }

        public T AddCheckbox(string paramName, string label, int defaultValue = 0, SqlDbType dbType = SqlDbType.Int)
        {
            // defaultValue is stored as CheckedValue, and the label goes both to the constructor
            // and to the Label property.
            var rp = new ReportParameterCheckbox(paramName, label, dbType)
            {
                Label = label,
                CheckedValue = defaultValue
            };
            return Add(rp);
        }

        public T AddTimePicker(string paramName, string label, object value = null, SqlDbType dbType = SqlDbType.DateTime)
        {
            // Defaults to DateTime, with an optional initial value.
            var rp = new ReportParameterTime(paramName, dbType)
            {
                Label = label,
                Value = value
            };
            return Add(rp);
        }

        public T AddTextbox(string paramName, string label, SqlDbType dbType = SqlDbType.NVarChar, string defaultValue = "")
        {
            // The default value is an empty string, not null.
            var rp = new ReportParamTextBox(paramName, dbType)
            {
                Label = label,
                Value = defaultValue
            };
            return Add(rp);
        }

        public T AddNumber(string paramName, string label, SqlDbType dbType = SqlDbType.Int, AdaTxtFormat fromattype = AdaTxtFormat.SoLuong, string defaultValue = "")
        {
            // defaultValue is kept as a string even when dbType is numeric, and fromattype becomes
            // FormatType.
            var rp = new ReportParamNumber(paramName, dbType)
            {
                Label = label,
                Value = defaultValue,
                FormatType = fromattype,
            };
            return Add(rp);
        }

        /// <summary>
        /// Cbo lọc theo loại: Type
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="label"></param>
        /// <param name="valueType"></param>
        /// <returns></returns>
        public T ComboLoaiXem(string paramName = "Type", string label = "Loại xem", string valueType = "")
        {
            // Forwards valueType as the @cboName argument of the store-based overload, with
            // NVarChar as its type.
            return AddCombo(paramName, label, "S00S_GetCodeName_cboType", "@cboName", SqlDbType.NVarChar, valueType);
        }

        public T ComboKhoHang(string paramName = "MaKho", string label = "Kho hàng", string value = "", bool lazyLoad = true)
        {
            // Calls GetLookupType directly, with no GetLookupKey attempt as in AddLookup. A null
            // ViewProvider.Instance leaves LookupKey null.
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.Kho);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        /// <summary>
        /// The delegate runs only when the multi-combo asks for its rows, so language and user are
        /// read at that moment. The Type argument is fixed at 1 as a SmallInt.
        /// </summary>
        public T MultiComboKhoHang(string paramName = "MaKho", string label = "Kho hàng", string value = "")
            => AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_KhoHang",
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                    "@User", SqlDbType.NVarChar, CurrentUser.User,
                    "@Type", SqlDbType.SmallInt, 1)
            );

        public T ComboMaHang(string paramName = "MaHang", string label = "Mã hàng",  string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.HangHoa);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        /// <summary>
        /// The command text is rebuilt from CurrentUser.Language each time the source runs.
        /// </summary>
        public T ComboMaTP(string paramName = "MaTP", string label = "Mã TP", string value = "")
            => AddCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_ThanhPham '" + CurrentUser.Language + "'"), SqlDbType.NVarChar);

        public T ComboMaNVL(string paramName = "MaNVL", string label = "Mã NVL", string value = "")
            => AddCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_NVL '" + CurrentUser.Language + "'"), SqlDbType.NVarChar);

        public T MultiComboMaHang(string paramName = "MaHang", string label = "Mã hàng", string value = "")
            => AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeNhame_HangHoa '" + CurrentUser.Language + "'"));

        /// <summary>
        /// The procedure is given the language and an empty string as its two arguments.
        /// MultiComboHinhThucTT uses the same call with a multi-combo.
        /// </summary>
        public T ComboHinhThucTT(string paramName = "HinhThucTT", string label = "Hình thức thanh toán", string value = "")
            => AddCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_HinhThucTT '" + CurrentUser.Language + "',''"), SqlDbType.NVarChar);

        public T MultiComboHinhThucTT(string paramName = "HinhThucTT", string label = "Hình thức thanh toán", string value = "")
            => AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_HinhThucTT '" + CurrentUser.Language + "',''"));

        /// <summary>
        /// Forwards with lazyLoad set to true. Any extra strings go on as bindSource.
        /// </summary>
        public T ComboViTriKho(string paramName = "ViTriKho", string label = "Vị trí kho",  params string[] bindSource)
            => ComboViTriKho(paramName, label, true, bindSource);

        public T ComboViTriKho(string paramName, string label, bool lazyLoad,  params string[] bindSource)
        {
            return AddCombo(paramName, label, cbo =>
            {
                // StoreName holds inline SQL here, not a procedure name. A null or empty @MaKho
                // turns off the warehouse filter, so every active location (Huy null or 0) is
                // listed.
                cbo.StoreName = "SELECT Code = MaViTri,Name=TenViTri_V,MaDay,MaTang,MaKe FROM dbo.S00T_DMViTriKho WHERE ISNULL(Huy,0) = 0 and (MaKho=@MaKho or @MaKho is null or @MaKho = '')";
                cbo.DbType = SqlDbType.NVarChar;
                // The names in bindSource are handed to BindParam on the combo.
                cbo.BindParam(bindSource);
                cbo.InsertRowNull = true;
            });
        }
        public T ComboNhomHang(string paramName = "NhomHang", string label = "Nhóm hàng", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhomHang);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T MultiComboMau(string paramName = "MaMau", string label = "mã màu", string value = "")
        {
            // When ThamSoHeThong.QLColorItem is false, no parameter is added but the builder is
            // still returned, so the chain goes on. A later WithDefaultValue for MaMau then finds
            // nothing.
            if (!ThamSoHeThong.QLColorItem)
                return (T)(object)this;
            return AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_MauSac"));
        }

        public T MultiComboSize(string paramName = "MaSize", string label = "mã size", string value = "")
            => AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_Size"));

        public T MultiComboNhomHang(string paramName = "NhomHang", string label = "nhóm hàng", string value = "")
            => AddMultiCombo(paramName, label, () =>
                Db.FetchTable("S00S_GetCodeName_NhomHang '" + CurrentUser.Language + "'"));

        public T ComboMaKH(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.KhachHang);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T ComboNCC(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            // The setting is read when the builder runs. With IsQLVanChuyen true the combo lists
            // LookupType.DoiTac, otherwise LookupType.NhaCungCap. The default name MaKH is the
            // same as in ComboMaKH and ComboDoiTuong, so using more than one of them with defaults
            // gives duplicate names.
            var partnerType =  ThamSoHeThong.IsQLVanChuyen ? LookupType.DoiTac : LookupType.NhaCungCap;
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(partnerType);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T ComboDoiTuong(string paramName = "MaKH", string label = "Khách hàng", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.DoiTuong);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }
        public T ComboNhomKH(string paramName = "NhomKH", string label = "Nhóm khách hàng", string value = "", bool lazyLoad = true)
        {
            // The source is a delegate, so group rows are fetched only when the combo loads them.
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeNhame_NhomKH '" + CurrentUser.Language + "'"),
                InsertRowNull = true
            };
            return Add(cbo);
        }
        /// <summary>
        /// Its default name IdLot is the same as ComboIdLot's, so using both with defaults gives
        /// two parameters with one name.
        /// </summary>
        public T ComboLotDate(string paramName = "IdLot", string label = "Số Lot", string value = "", bool lazyLoad = true)
        {
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeNhame_LotDate '" + CurrentUser.Language + "'"),
                InsertRowNull = true
            };
            return Add(cbo);
        }
        public T ComboIdLot(string paramName = "IdLot", string label = "Số Lot", params string[] bindSource)
            => ComboIdLot(paramName, label, true, bindSource);

        public T ComboIdLot(string paramName, string label, bool lazyLoad, params string[] bindSource)
        {
            return AddCombo(paramName, label, cbo =>
            {
                // Lists only rows with LoaiNX = 'Nhap'. @MaKho and @ViTriKho each drop their
                // filter when null or empty, so with neither set every such lot is listed.
                cbo.StoreName = "SELECT IdLot AS Code, SoLot AS [Name],HanDung,NgayLap,ID2 FROM dbo.S10T_SoHangHoa WITH(NOLOCK) WHERE LoaiNX = 'Nhap' and (MaKho=@MaKho or @MaKho is null or @MaKho = '') and (ViTriKho = @ViTriKho or @ViTriKho is null or @ViTriKho = '') ";
                cbo.DbType = SqlDbType.NVarChar;
                cbo.BindParam(bindSource);
                cbo.InsertRowNull = true;
            });
        }

        public T ComboMauSac(string paramName = "MaMau", string label = "Màu sắc", string value = "", bool lazyLoad = true)
        {
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeName_MauSac "),
                InsertRowNull = true
            };
            return Add(cbo);
        }

        public T ComboSize(string paramName = "MaSize", string label = "Size", string value = "", bool lazyLoad = true)
        {
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeName_Size "),
                InsertRowNull = true
            };
            return Add(cbo);
        }

        /// <summary>
        /// ComboNhanVien, ComboNVLapPhieu and ComboNVKD all use LookupType.NhanVien and differ only
        /// in parameter name and label.
        /// </summary>
        public T ComboNhanVien(string paramName = "MaNV", string label = "Nhân viên", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T ComboNVLapPhieu(string paramName = "NVLapPhieu", string label = "N.Viên lập phiếu", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T ComboNVKD(string paramName = "NVKD", string label = "N.Viên kinh doanh", string value = "", bool lazyLoad = true)
        {
            var lookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.NhanVien);
            Add(new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                LookupKey = lookupKey,
                InsertRowNull = true
            });
            return (T)(object)this;
        }

        public T ComboDVT(string paramName = "MaDVT", string label = "Đơn vị tính", string value = "", bool lazyLoad = true)
        {
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeName_DVT"),
                InsertRowNull = true
            };
            return Add(cbo);
        }

        public T ComboChiPhi(string paramName = "MaPhi", string label = "Mã phí", string value = "", bool lazyLoad = true)
        {
            var cbo = new ReportParamComboBox(paramName, label, true, null)
            {
                DbType = SqlDbType.NVarChar,
                GetSource = () => Db.FetchTable("S00S_GetCodeNhame_ChiPhi '" + CurrentUser.Language + "'"),
                InsertRowNull = true
            };
            return Add(cbo);
        }

        public T ComboDuAn(string paramName = "MaDA", string label = "Dự án")
        {
            // Goes through AddLookup, so unlike ComboKhoHang it tries GetLookupKey before
            // GetLookupType.
            return AddLookup(paramName, label, LookupType.DuAn);
        }

        public T ComboHopDong(string paramName = "MaHopDong", string label = "Hợp đồng", string value = "")
        {
            return AddLookup(paramName, label, LookupType.HopDong);
        }

        public T ComboBoPhan(string paramName = "MaBP", string label = "Bộ phận", string value = "")
        {
            return AddLookup(paramName, label, LookupType.BoPhan);
        }

        /// <summary>
        /// Store-based combo with HasLangParam left at true, and value as its first selection.
        /// </summary>
        public T ComboChiNhanh(string paramName = "MaCN", string label = "Chi nhánh", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeNhame_ChiNhanh", value: value);

        /// <summary>
        /// Starts unchecked, with CheckedValue 0, as an Int parameter.
        /// </summary>
        public T CheckboxHuy(string paramName = "Huy", string label = "Xem các phiếu đã hủy")
            => AddCheckbox(paramName, label, 0);

        public T ComboTuyenGH(string paramName = "MaTuyenGH", string label = "Tuyến giao hàng", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_TuyenGH", value: value);

        /// <summary>
        /// ComboNoiNhan and ComboNoiGiao use the same store and differ only in name and label.
        /// </summary>
        public T ComboNoiNhan(string paramName = "NoiNhan", string label = "Nơi Nhận", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_NoiGN", value: value);

        public T ComboNoiGiao(string paramName = "NoiGiao", string label = "Nơi Giao", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_NoiGN", value: value);

        public T ComboLoaiXe(string paramName = "LoaiXe", string label = "Loại xe", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_LoaiXe", value: value);

        public T ComboTaiXe(string paramName = "TaiXe", string label = "Tài Xế", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_TaiXe", value: value);

        public T ComboSoXe(string paramName = "SoXe", string label = "Số xe", string value = "")
            => AddCombo(paramName, label, "S00S_GetCodeName_SoXe", "@isMooc", SqlDbType.NVarChar, "0");
    }
}
