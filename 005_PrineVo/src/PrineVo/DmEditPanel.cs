/*
 * Configures the right-hand edit panel of a catalogue page through chained With... calls that each
 * return the same panel. The parameter list comes from the ParameterBase base class, and
 * WithRequired flags entries in it by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// Cấu hình right-panel tự build cho một trang danh mục
    /// </summary>
    public class DmEditPanel : Reports.ParameterBase<DmEditPanel>
    {
        public string Title { get; set; } // Tên panel hoặc section heading
        public string Note { get; set; }
        /// <summary>
        /// A panel is 400 wide unless WithWidth changes it.
        /// </summary>
        public int Width { get; set; } = 400;
        public List<string> HalfWidth { get; } = new List<string>();
        public bool AllowGridEdit { get; set; }
        public Func<DataRow, DataRow, string> OnValidate { get; set; }


        /// <summary>Builder: đặt control rộng 50% (2 control cùng dòng)</summary>
        public DmEditPanel WithHalfWidth(params string[] names)
        {
            // Appends without checking, so a name passed twice appears twice.
            HalfWidth.AddRange(names);
            return this;            
        }

        public DmEditPanel WithTitle(string title) { Title = title; return this; }
        public DmEditPanel WithNote(string note) { Note = note; return this; }
        public DmEditPanel WithWidth(int width) { Width = width; return this; }

        /// <summary>Cho phép sửa cột bên grid</summary>
        public DmEditPanel WithGridEdit(bool allowGridEdit = true) { AllowGridEdit = allowGridEdit; return this; }
        public DmEditPanel WithRequired(params string[] names)
        {
            // Only parameters already in Parameters when this runs are flagged, and only those
            // that are ReportParamBase. Names that match nothing are ignored, so call this after
            // the parameters are added.
            foreach(var param in Parameters)
            {
                if (names.Any(n => TalriRo.CoreCols.Is(n, param.Name)) && param is Reports.ReportParamBase b){
                    
                        b.IsRequired = true;
                }
            }
            return this;
        }
        public DmEditPanel WithValidate(Func<DataRow, DataRow, string> validate) { OnValidate = validate; return this; }

    }
}
