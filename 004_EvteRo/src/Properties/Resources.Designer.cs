namespace EvteRo.Properties {
    /// <summary>
    ///   Lớp tài nguyên được gõ mạnh, dùng để tra cứu chuỗi được bản địa hóa, v.v.
    /// </summary>
    // Lớp này được StronglyTypedResourceBuilder tự động tạo
    // thông qua một công cụ chẳng hạn như ResGen hoặc Visual Studio.
    // Để thêm hoặc loại bỏ thành viên, hãy chỉnh sửa tệp .ResX rồi chạy lại ResGen
    // với tùy chọn /str hoặc xây dựng lại dự án VS của bạn.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Trả về đối tượng ResourceManager được cache bởi lớp này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EvteRo.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ghi đè thuộc tính CurrentUICulture của luồng hiện tại cho tất cả
        ///   các lượt tra cứu tài nguyên bằng lớp CurrentUICulture được gõ mạnh này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap barcode128 {
            get {
                object obj = ResourceManager.GetObject("barcode128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap btnAttachment {
            get {
                object obj = ResourceManager.GetObject("btnAttachment", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap btnAttachment_NoFocus {
            get {
                object obj = ResourceManager.GetObject("btnAttachment.NoFocus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap loading_new {
            get {
                object obj = ResourceManager.GetObject("loading_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap NoImages {
            get {
                object obj = ResourceManager.GetObject("NoImages", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu hình ảnh kiểu Bitmap đang được bản địa hóa.
        /// </summary>
        public static System.Drawing.Bitmap Spinner_3 {
            get {
                object obj = ResourceManager.GetObject("Spinner-3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
