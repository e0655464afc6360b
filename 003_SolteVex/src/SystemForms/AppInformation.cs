/*
 * Builds a description of one application in public fields from two tables. The first is a table
 * of applications read from SQLite and cached statically. The second is the set of installed apps
 * for the logged-in user, fetched through IsvClientFunction. The constructor that takes an id
 * reads the first matching row of each table, turns flag columns into booleans, and marks
 * ownership when an installed row exists. dtApp stays cached until Refresh runs; dtsite is fetched
 * again on every read.
 */
using SolteVex.MessageClient;
using Shove;
using System.Data;
using SolteVex.PublicClass;
namespace SolteVex.SystemForms
{
    public class AppInformation
    {
        /// <summary>
        /// This static field is shared by every instance. All of them see the same table until
        /// Refresh replaces it.
        /// </summary>
        private static DataTable _dtapp;
        public static DataTable dtApp
        {
            get 
            {
                // Only the first read runs the query; later reads return the same DataTable
                // object.
                if (_dtapp == null)
                {
                    _dtapp = SQLiteHelper.GetDataTable("select * from t_applications");
                }
                return _dtapp;
            }
        }
        private static DataTable _dtsite;
        public static DataTable dtsite
        {
            get 
            {
                // Each read queries again and overwrites _dtsite, so the value Refresh stores
                // there is replaced on the next read.
                _dtsite = IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, true, true, false, -1L, "");
                return _dtsite;
            }
        }
        /// <summary>
        /// This is an instance method, but it resets both static caches, which affects all
        /// instances.
        /// </summary>
        public void Refresh()
        {
            _dtapp = SQLiteHelper.GetDataTable("select * from t_applications");
            _dtsite = IsvClientFunction.GetInstalledApp(PublicValue.currentLoginedUser.ID, true, true, false, -1L, "");
        }
        public AppInformation()
        { }
        public AppInformation(long appId)
        {
            this.AppId = appId;
            // The filter is built by appending the numeric id, giving for example "unifyid=42".
            // DataTable.Select returns an empty array when nothing matches.
            DataRow[] drsapp = dtApp.Select("unifyid=" + appId);
            DataRow[] drssite = dtsite.Select(" application_id=" + appId );
            // With no application row, every field except AppId keeps its default. Name stays
            // empty, Is_Price stays "收费" and isAppOwner stays false, even if an installed row
            // exists.
            if (drsapp != null && drsapp.Length > 0)
            {
                string aIap = drsapp[0]["is_auto_install"].ToString();
                // A flag is true only when the column text is "1" or "true" in any letter case.
                // Any other text, including an empty string, gives false.
                this.IsAutoInstall = aIap == "1" || aIap.ToLower() == "true" ? true : false;
                aIap = drsapp[0]["is_private"].ToString();
                this.IsPrivate = aIap == "1" || aIap.ToLower() == "true" ? true : false;
                aIap = drsapp[0]["is_system"].ToString();
                this.IsSystem = aIap == "1" || aIap.ToLower() == "true" ? true : false;
                this.Name = drsapp[0]["name"].ToString();
                this.EimsId = drsapp[0]["eimsid"].ToString();
                this.Company = drsapp[0]["supplier"].ToString();
                this.Description = drsapp[0]["Description"].ToString();
                float aflPrice = Shove._Convert.StrToFloat(drsapp[0]["Price"].ToString(), 0f);
                this.Price = aflPrice;
                // The price is parsed with 0 as the fallback argument. Only a value above 0 is
                // labelled "收费"; 0 or below is labelled "免费".
                this.Is_Price = Price > 0f ? "收费" : "免费";
                this.Pric_Unit = drsapp[0]["PriceUnit"].ToString();
                this.application_url = drsapp[0]["application_url"].ToString();
                this.receive_url = drsapp[0]["receive_url"].ToString();
                this.Install_Count = drsapp[0]["install_count"].ToString();
                this.All_Users_Count = drsapp[0]["all_users_count"].ToString();

                // The app counts as owned when at least one installed row has this application_id.
                // Only the first such row's ids and alias are copied.
                this.isAppOwner = drssite.Length>0 ? true : false;
                if (drssite.Length>0)
                {
                    this.temp_application_id = drssite[0]["application_id"].ToString();
                    this.temp_unify_id = drssite[0]["UnifyId"].ToString();
                    this.temp_owner_id = drssite[0]["OwnerId"].ToString();
                    this.temp_app_name = drssite[0]["site_alias"].ToString();
                }
            }
        }

        /// <summary>
        /// The parameterless constructor leaves AppId at this FrmDeskAppShop value.
        /// </summary>
        public long AppId =FrmDeskAppShop.app_error_id;
        public string Name = "";
        public string EimsId = "";
        public string Description = "";
        public string Company = "";
        public string Install_Count = "";
        public string All_Users_Count = "";
        public string Is_Price = "收费";
        public string Pric_Unit = "";
        public string application_url = "";
        public string receive_url = "";
        public bool IsAutoInstall;
        public bool IsPrivate;
        public bool IsSystem;
        public float Price;
        public int State;
        public string temp_unify_id = string.Empty;
        public string temp_application_id = string.Empty;
        public string temp_owner_id = string.Empty;
        public string temp_app_name = string.Empty;
        public bool isAppOwner;
    }
}
