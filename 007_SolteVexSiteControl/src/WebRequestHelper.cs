/*
 * Wraps the form fields of the current POST request in an IData record, so callers read posted
 * values through the same typed accessors as stored records. GetDataByPost copies the fields once
 * into a case-insensitive collection owned by the record, so later SetProperty calls change only
 * that copy. Typed getters convert the stored strings through Shove._Convert with a fixed fallback
 * argument per type. The getters with a 1 in their names forward to the plain ones.
 */
using System;
using System.Collections.Specialized;
using System.Web;
using DataHelper;

namespace SolteVex.Site.Control
{
    /// <summary>
    /// 请求数据: the fields posted with the current request, read as one data record.
    /// </summary>
    public static class WebRequestHelper
    {
        /// <summary>
        /// The posted form of the current request as an IData (field name to posted value; "Id"
        /// gives ID), or null when the request is no POST or posts no field.
        /// </summary>
        public static IData GetDataByPost()
        {
            HttpContext context = HttpContext.Current;
            // When there is no current HTTP context, or the method is anything other than POST
            // (compared ignoring case), the result is null rather than an empty record.
            if (context == null || !string.Equals(context.Request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            NameValueCollection form = context.Request.Form;
            if (form == null || form.Count == 0)
            {
                return null;
            }
            return new PostData(form);
        }

        private class PostData : IData
        {
            /// <summary>
            /// Keys compare ignoring case, so "id", "Id" and "ID" all reach the field that the ID
            /// property reads.
            /// </summary>
            private readonly NameValueCollection _Fields = new NameValueCollection(StringComparer.OrdinalIgnoreCase);

            public PostData(NameValueCollection form)
            {
                foreach (string key in form.AllKeys)
                {
                    // Null or empty keys are skipped. For a key posted several times, form[key]
                    // holds the values joined by commas.
                    if (!string.IsNullOrEmpty(key))
                    {
                        _Fields[key] = form[key];
                    }
                }
            }

            public long ID
            {
                // A missing or unparsable Id goes to the converter with -1 as its fallback, unlike
                // the 0 passed by GetPropertyToLong.
                get { return Shove._Convert.StrToLong(_Fields["Id"], -1); }
                set { _Fields["Id"] = value.ToString(); }
            }

            public long TableID
            {
                get { return Shove._Convert.StrToLong(_Fields["TableId"], -1); }
            }

            public string TableName
            {
                get { return _Fields["TableName"] ?? string.Empty; }
            }

            public object GetProperty(string fieldName) { return _Fields[fieldName]; }
            public bool GetPropertyToBool(string fieldName) { return Shove._Convert.StrToBool(_Fields[fieldName], false); }
            public DateTime GetPropertyToDateTime(string fieldName) { return Shove._Convert.StrToDateTime(_Fields[fieldName], DateTime.MinValue.ToString()); }
            public double GetPropertyToDouble(string fieldName) { return Shove._Convert.StrToDouble(_Fields[fieldName], 0); }
            public float GetPropertyToFloat(string fieldName) { return Shove._Convert.StrToFloat(_Fields[fieldName], 0); }
            public int GetPropertyToInteger(string fieldName) { return Shove._Convert.StrToInt(_Fields[fieldName], 0); }
            public long GetPropertyToLong(string fieldName) { return Shove._Convert.StrToLong(_Fields[fieldName], 0); }
            public string GetPropertyToStrDateTime(string fieldName, string formate) { return GetPropertyToDateTime(fieldName).ToString(formate); }
            public string GetPropertyToString(string fieldName) { return _Fields[fieldName] ?? string.Empty; }

            public object GetProperty1(string fieldName) { return GetProperty(fieldName); }
            public bool GetProperty1ToBool(string fieldName) { return GetPropertyToBool(fieldName); }
            public DateTime GetProperty1ToDateTime(string fieldName) { return GetPropertyToDateTime(fieldName); }
            public double GetProperty1ToDouble(string fieldName) { return GetPropertyToDouble(fieldName); }
            public float GetProperty1ToFloat(string fieldName) { return GetPropertyToFloat(fieldName); }
            public int GetProperty1ToInteger(string fieldName) { return GetPropertyToInteger(fieldName); }
            public long GetProperty1ToLong(string fieldName) { return GetPropertyToLong(fieldName); }
            public string GetProperty1ToStrDateTime(string fieldName, string formate) { return GetPropertyToStrDateTime(fieldName, formate); }
            public string GetProperty1ToString(string fieldName) { return GetPropertyToString(fieldName); }

            /// <summary>
            /// A field exists only while it has a non-null value. After SetProperty(name, null),
            /// ExistProperty returns false. isFoundVirtual is ignored.
            /// </summary>
            public bool ExistProperty(string propertyName) { return _Fields[propertyName] != null; }
            public bool ExistProperty(string propertyName, bool isFoundVirtual) { return ExistProperty(propertyName); }

            public void SetProperty(string fieldName, object value) { _Fields[fieldName] = value == null ? null : value.ToString(); }

            /// <summary>
            /// Add accepts any posted data. Update, below, passes only when ID is greater than
            /// zero, so Id=0 or Id=-5 fails with the missing-id message.
            /// </summary>
            public bool VerifyAdd(out string erMsg)
            {
                erMsg = string.Empty;
                return true;
            }

            public bool VerifyUpdate(out string erMsg)
            {
                // An update needs the id of the record it changes.
                erMsg = ID > 0 ? string.Empty : "缺少记录编号 Id";
                return ID > 0;
            }
        }
    }
}
