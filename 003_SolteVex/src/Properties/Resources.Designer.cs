//------------------------------------------------------------------------------
// Strongly typed access to src/Properties/Resources.resx (written by tools/gen-resx.py).
// The images are blank placeholders: the original pictures are not part of the code.
//------------------------------------------------------------------------------

namespace SolteVex.Properties {
    using System;


    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolteVex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Button {
            get {
                object obj = ResourceManager.GetObject("Button", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap CheckBox {
            get {
                object obj = ResourceManager.GetObject("CheckBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Close_1 {
            get {
                object obj = ResourceManager.GetObject("Close_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Close_2 {
            get {
                object obj = ResourceManager.GetObject("Close_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ControlTypes {
            get {
                return ResourceManager.GetString("ControlTypes", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap Control_1 {
            get {
                object obj = ResourceManager.GetObject("Control_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Control_BackGround {
            get {
                object obj = ResourceManager.GetObject("Control_BackGround", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DataList {
            get {
                object obj = ResourceManager.GetObject("DataList", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string DataListEditHTML {
            get {
                return ResourceManager.GetString("DataListEditHTML", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap DropDownList {
            get {
                object obj = ResourceManager.GetObject("DropDownList", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Flash {
            get {
                object obj = ResourceManager.GetObject("Flash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ImageButton {
            get {
                object obj = ResourceManager.GetObject("ImageButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Label {
            get {
                object obj = ResourceManager.GetObject("Label", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap LinkButton {
            get {
                object obj = ResourceManager.GetObject("LinkButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Max_1 {
            get {
                object obj = ResourceManager.GetObject("Max_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Max_2 {
            get {
                object obj = ResourceManager.GetObject("Max_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Mid_1 {
            get {
                object obj = ResourceManager.GetObject("Mid_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Mid_2 {
            get {
                object obj = ResourceManager.GetObject("Mid_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MsgBox {
            get {
                object obj = ResourceManager.GetObject("MsgBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap NullPic {
            get {
                object obj = ResourceManager.GetObject("NullPic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PictureBox {
            get {
                object obj = ResourceManager.GetObject("PictureBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap RadioButton {
            get {
                object obj = ResourceManager.GetObject("RadioButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Search {
            get {
                object obj = ResourceManager.GetObject("Search", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Search2 {
            get {
                object obj = ResourceManager.GetObject("Search2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ShopDetailButton_Select {
            get {
                object obj = ResourceManager.GetObject("ShopDetailButton_Select", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ShopDetailButton_Static {
            get {
                object obj = ResourceManager.GetObject("ShopDetailButton_Static", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ShopLeftButton {
            get {
                object obj = ResourceManager.GetObject("ShopLeftButton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ShopLeftButton2 {
            get {
                object obj = ResourceManager.GetObject("ShopLeftButton2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Shop_FormTitle1 {
            get {
                object obj = ResourceManager.GetObject("Shop_FormTitle1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap TextBox {
            get {
                object obj = ResourceManager.GetObject("TextBox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ToolBox {
            get {
                return ResourceManager.GetString("ToolBox", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap UserMenuSubBackGroupImg {
            get {
                object obj = ResourceManager.GetObject("UserMenuSubBackGroupImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Webloading {
            get {
                object obj = ResourceManager.GetObject("Webloading", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap _1_bg_2 {
            get {
                object obj = ResourceManager.GetObject("_1_bg_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap analysisLogo {
            get {
                object obj = ResourceManager.GetObject("analysisLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap app_shop_left_button_0 {
            get {
                object obj = ResourceManager.GetObject("app_shop_left_button_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap app_shop_left_button_1 {
            get {
                object obj = ResourceManager.GetObject("app_shop_left_button_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_1 {
            get {
                object obj = ResourceManager.GetObject("b_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_1_2 {
            get {
                object obj = ResourceManager.GetObject("b_1_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_2 {
            get {
                object obj = ResourceManager.GetObject("b_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_2_2 {
            get {
                object obj = ResourceManager.GetObject("b_2_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_3 {
            get {
                object obj = ResourceManager.GetObject("b_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap b_3_2 {
            get {
                object obj = ResourceManager.GetObject("b_3_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_center {
            get {
                object obj = ResourceManager.GetObject("btn_center", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_center_2 {
            get {
                object obj = ResourceManager.GetObject("btn_center_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_left {
            get {
                object obj = ResourceManager.GetObject("btn_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_left_2 {
            get {
                object obj = ResourceManager.GetObject("btn_left_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_center {
            get {
                object obj = ResourceManager.GetObject("btn_login_center", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_center_2 {
            get {
                object obj = ResourceManager.GetObject("btn_login_center_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_left {
            get {
                object obj = ResourceManager.GetObject("btn_login_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_left_2 {
            get {
                object obj = ResourceManager.GetObject("btn_login_left_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_right {
            get {
                object obj = ResourceManager.GetObject("btn_login_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_login_right_2 {
            get {
                object obj = ResourceManager.GetObject("btn_login_right_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_right {
            get {
                object obj = ResourceManager.GetObject("btn_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap btn_right_2 {
            get {
                object obj = ResourceManager.GetObject("btn_right_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap checkUpdate {
            get {
                object obj = ResourceManager.GetObject("checkUpdate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_aftersale {
            get {
                object obj = ResourceManager.GetObject("client_desk_aftersale", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_analysis {
            get {
                object obj = ResourceManager.GetObject("client_desk_analysis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_close_1 {
            get {
                object obj = ResourceManager.GetObject("client_desk_close_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_close_2 {
            get {
                object obj = ResourceManager.GetObject("client_desk_close_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_close_3 {
            get {
                object obj = ResourceManager.GetObject("client_desk_close_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_dropdown {
            get {
                object obj = ResourceManager.GetObject("client_desk_dropdown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_dropdown1 {
            get {
                object obj = ResourceManager.GetObject("client_desk_dropdown1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_email {
            get {
                object obj = ResourceManager.GetObject("client_desk_email", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_site_admin_title {
            get {
                object obj = ResourceManager.GetObject("client_desk_site_admin_title", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_left_background {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_left_background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_left_background_app {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_left_background_app", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_leftbutton {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_leftbutton", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_spline {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_spline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_top_background {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_top_background", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_sub_top_title_usersetting {
            get {
                object obj = ResourceManager.GetObject("client_desk_sub_top_title_usersetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_usesd {
            get {
                object obj = ResourceManager.GetObject("client_desk_usesd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_desk_web {
            get {
                object obj = ResourceManager.GetObject("client_desk_web", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_max_1 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_max_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_max_2 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_max_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_min_1 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_min_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_min_2 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_min_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_normal_1 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_normal_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_form_title_normal_2 {
            get {
                object obj = ResourceManager.GetObject("client_form_title_normal_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_ftp_down {
            get {
                object obj = ResourceManager.GetObject("client_ftp_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_ftp_line {
            get {
                object obj = ResourceManager.GetObject("client_ftp_line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_ftp_tabbg {
            get {
                object obj = ResourceManager.GetObject("client_ftp_tabbg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_ftp_up {
            get {
                object obj = ResourceManager.GetObject("client_ftp_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_menu_white {
            get {
                object obj = ResourceManager.GetObject("client_menu_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_system_find {
            get {
                object obj = ResourceManager.GetObject("client_system_find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_system_update_now1 {
            get {
                object obj = ResourceManager.GetObject("client_system_update_now1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_system_warn {
            get {
                object obj = ResourceManager.GetObject("client_system_warn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_textbox_back {
            get {
                object obj = ResourceManager.GetObject("client_textbox_back", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_up_begin {
            get {
                object obj = ResourceManager.GetObject("client_up_begin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_up_cancel {
            get {
                object obj = ResourceManager.GetObject("client_up_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_up_cancel_1 {
            get {
                object obj = ResourceManager.GetObject("client_up_cancel_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_up_ljup {
            get {
                object obj = ResourceManager.GetObject("client_up_ljup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_up_sucess {
            get {
                object obj = ResourceManager.GetObject("client_up_sucess", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap client_vr_bgline {
            get {
                object obj = ResourceManager.GetObject("client_vr_bgline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap clinent_up_begin_1 {
            get {
                object obj = ResourceManager.GetObject("clinent_up_begin_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap database_add {
            get {
                object obj = ResourceManager.GetObject("database_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_ico_delete {
            get {
                object obj = ResourceManager.GetObject("desk_ico_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_ico_hide {
            get {
                object obj = ResourceManager.GetObject("desk_ico_hide", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_icod_detail {
            get {
                object obj = ResourceManager.GetObject("desk_icod_detail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_sitelist_bottom {
            get {
                object obj = ResourceManager.GetObject("desk_sitelist_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_sitelist_center_move {
            get {
                object obj = ResourceManager.GetObject("desk_sitelist_center_move", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap desk_sitelist_top {
            get {
                object obj = ResourceManager.GetObject("desk_sitelist_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap down1 {
            get {
                object obj = ResourceManager.GetObject("down1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap down2 {
            get {
                object obj = ResourceManager.GetObject("down2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap error {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap frm_desk_app_bg_2 {
            get {
                object obj = ResourceManager.GetObject("frm_desk_app_bg_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap gif_0233 {
            get {
                object obj = ResourceManager.GetObject("gif_0233", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap gif_0315 {
            get {
                object obj = ResourceManager.GetObject("gif_0315", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap hui_1 {
            get {
                object obj = ResourceManager.GetObject("hui_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap hui_2 {
            get {
                object obj = ResourceManager.GetObject("hui_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap ico_new {
            get {
                object obj = ResourceManager.GetObject("ico_new", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap information {
            get {
                object obj = ResourceManager.GetObject("information", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lan_0 {
            get {
                object obj = ResourceManager.GetObject("lan_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lan_1 {
            get {
                object obj = ResourceManager.GetObject("lan_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lan_2 {
            get {
                object obj = ResourceManager.GetObject("lan_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lan_bg {
            get {
                object obj = ResourceManager.GetObject("lan_bg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lan_bg1 {
            get {
                object obj = ResourceManager.GetObject("lan_bg1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lb {
            get {
                object obj = ResourceManager.GetObject("lb", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lb1 {
            get {
                object obj = ResourceManager.GetObject("lb1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap loading {
            get {
                object obj = ResourceManager.GetObject("loading", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_22top {
            get {
                object obj = ResourceManager.GetObject("login_bg_22top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_bottom {
            get {
                object obj = ResourceManager.GetObject("login_bg_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_cob {
            get {
                object obj = ResourceManager.GetObject("login_bg_cob", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_cob1 {
            get {
                object obj = ResourceManager.GetObject("login_bg_cob1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_cob2 {
            get {
                object obj = ResourceManager.GetObject("login_bg_cob2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap login_bg_top {
            get {
                object obj = ResourceManager.GetObject("login_bg_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap logo01 {
            get {
                object obj = ResourceManager.GetObject("logo01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap lv_2 {
            get {
                object obj = ResourceManager.GetObject("lv_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap messagebox {
            get {
                object obj = ResourceManager.GetObject("messagebox", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap messagemore {
            get {
                object obj = ResourceManager.GetObject("messagemore", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel__left_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel__left_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel_left {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel_middle {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel_middle_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel_middle_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel_right {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_cancel_right_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_cancel_right_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_left {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_left_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_left_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_middle {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_middle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_middle_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_middle_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_right {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap msg_btn_ok_right_2 {
            get {
                object obj = ResourceManager.GetObject("msg_btn_ok_right_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap note {
            get {
                object obj = ResourceManager.GetObject("note", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notify_read_0 {
            get {
                object obj = ResourceManager.GetObject("notify_read_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notify_read_1 {
            get {
                object obj = ResourceManager.GetObject("notify_read_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap option_content {
            get {
                object obj = ResourceManager.GetObject("option_content", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap option_delete {
            get {
                object obj = ResourceManager.GetObject("option_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap option_delete_disable {
            get {
                object obj = ResourceManager.GetObject("option_delete_disable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap option_hide {
            get {
                object obj = ResourceManager.GetObject("option_hide", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap option_show {
            get {
                object obj = ResourceManager.GetObject("option_show", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pay_button_cancel {
            get {
                object obj = ResourceManager.GetObject("pay_button_cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pay_button_close {
            get {
                object obj = ResourceManager.GetObject("pay_button_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pay_button_finish {
            get {
                object obj = ResourceManager.GetObject("pay_button_finish", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pay_fom_top {
            get {
                object obj = ResourceManager.GetObject("pay_fom_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap pic1 {
            get {
                object obj = ResourceManager.GetObject("pic1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap qh_1 {
            get {
                object obj = ResourceManager.GetObject("qh_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap resx {
            get {
                object obj = ResourceManager.GetObject("resx", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sc_1 {
            get {
                object obj = ResourceManager.GetObject("sc_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sc_2 {
            get {
                object obj = ResourceManager.GetObject("sc_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sd_upload_close {
            get {
                object obj = ResourceManager.GetObject("sd_upload_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sd_upload_empty {
            get {
                object obj = ResourceManager.GetObject("sd_upload_empty", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap sd_upload_title {
            get {
                object obj = ResourceManager.GetObject("sd_upload_title", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap shou {
            get {
                object obj = ResourceManager.GetObject("shou", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap site1_1 {
            get {
                object obj = ResourceManager.GetObject("site1_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap site1_2 {
            get {
                object obj = ResourceManager.GetObject("site1_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_activelineback {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_activelineback", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_seconed_aback1 {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_seconed_aback1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_seconed_aback2 {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_seconed_aback2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_seconed_aback3 {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_seconed_aback3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_seconed_dback1 {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_seconed_dback1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_seconed_dback2 {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_seconed_dback2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_three_aback {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_three_aback", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap siteanalysis_three_lastback {
            get {
                object obj = ResourceManager.GetObject("siteanalysis_three_lastback", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_bottom {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_left_bottom {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_left_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_left_top {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_left_top", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_let {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_let", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_right {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_right_bottom {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_right_bottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_border_right_bottop {
            get {
                object obj = ResourceManager.GetObject("source_designer_border_right_bottop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_eims_site {
            get {
                object obj = ResourceManager.GetObject("source_designer_eims_site", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap source_designer_logo {
            get {
                object obj = ResourceManager.GetObject("source_designer_logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap style1 {
            get {
                object obj = ResourceManager.GetObject("style1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap style2 {
            get {
                object obj = ResourceManager.GetObject("style2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap style3 {
            get {
                object obj = ResourceManager.GetObject("style3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap style4 {
            get {
                object obj = ResourceManager.GetObject("style4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap success {
            get {
                object obj = ResourceManager.GetObject("success", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap system_client_login01 {
            get {
                object obj = ResourceManager.GetObject("system_client_login01", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap system_client_login_min_0 {
            get {
                object obj = ResourceManager.GetObject("system_client_login_min_0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap system_client_login_min_1 {
            get {
                object obj = ResourceManager.GetObject("system_client_login_min_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap textbox0 {
            get {
                object obj = ResourceManager.GetObject("textbox0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap topBg {
            get {
                object obj = ResourceManager.GetObject("topBg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap up1 {
            get {
                object obj = ResourceManager.GetObject("up1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap up21 {
            get {
                object obj = ResourceManager.GetObject("up21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap xubox_loading0 {
            get {
                object obj = ResourceManager.GetObject("xubox_loading0", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 剪切 {
            get {
                object obj = ResourceManager.GetObject("剪切", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 取消 {
            get {
                object obj = ResourceManager.GetObject("取消", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 同步数据_分隔线行背景 {
            get {
                object obj = ResourceManager.GetObject("同步数据_分隔线行背景", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 同步数据_服务到本地小图标 {
            get {
                object obj = ResourceManager.GetObject("同步数据_服务到本地小图标", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 复制 {
            get {
                object obj = ResourceManager.GetObject("复制", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 大类_选中背景_02_01_14_24_35_ {
            get {
                object obj = ResourceManager.GetObject("大类_选中背景_02_01_14_24_35_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 新建文件 {
            get {
                object obj = ResourceManager.GetObject("新建文件", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 查看版本背景 {
            get {
                object obj = ResourceManager.GetObject("查看版本背景", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 浏览文件夹 {
            get {
                object obj = ResourceManager.GetObject("浏览文件夹", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 直接打开网页设计器 {
            get {
                object obj = ResourceManager.GetObject("直接打开网页设计器", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 粘贴 {
            get {
                object obj = ResourceManager.GetObject("粘贴", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 警告 {
            get {
                object obj = ResourceManager.GetObject("警告", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap 页面属性 {
            get {
                object obj = ResourceManager.GetObject("页面属性", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
