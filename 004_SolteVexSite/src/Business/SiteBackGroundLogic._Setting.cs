/*
 * Reads and writes rows of the F8_Options table, identified by Id or by the bracketed Key column,
 * for the nested EBOption class. Each method gets a factory from
 * FactoryTranscation.OpenConnection, reusing this._factory when it is set, and runs its Open or
 * Update. It then returns the factory through the four-argument CloseConnection, with
 * this._isOpenTransaction as the parent-transaction flag, so a shared transaction is committed by
 * its owner and rolled back on error. Failures come back as erMsg text with an empty, null or
 * false result, and are logged through RecordError. The batch key update opens its own transaction
 * so its rows commit or roll back together.
 */
namespace SolteVex.Site.Business
{
    using Shove.DatabaseFactory;
    using System;
    using System.Data;
    using System.Web;
    using System.Web.SessionState;

    public partial class SiteBackGroundLogic
    {
        public partial class EBOption
        {
            public virtual string GetEBOptionValueById(long Id, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, false);
                DataTable table = null;
                try
                {
                    // Only the Value column is read. The id is a long, so the condition is always
                    // a plain number.
                    table = factory.Open("F8_Options", new Factory.FieldCollect(new string[] { "Value" }), "Id=" + Id.ToString(), "", 0, 0);
                }
                catch (Exception exception)
                {
                    // The error flag makes CloseConnection roll back when a parent transaction is
                    // open, and otherwise simply close.
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return string.Empty;
                }
                // The connection is closed before the rows are read, which works because a
                // DataTable holds its rows in memory.
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, false);
                if ((table == null) || (table.Rows.Count == 0))
                {
                    return string.Empty;
                }
                // A DBNull value turns into an empty string through ToString, which looks the same
                // as a missing row.
                return table.Rows[0]["Value"].ToString();
            }

            public virtual DataRow GetEBOptionRowById(long Id, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, false);
                DataTable table = null;
                try
                {
                    // The returned row stays attached to its DataTable after the connection is
                    // closed.
                    table = factory.Open("F8_Options", null, "Id=" + Id.ToString(), "", 0, 0);
                }
                catch (Exception exception)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return null;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, false);
                if ((table == null) || (table.Rows.Count == 0))
                {
                    return null;
                }
                return table.Rows[0];
            }

            public virtual bool UpdateValueByKey(Option option, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, false);
                long num = -1L;
                try
                {
                    // Key is bracketed because it is an SQL keyword, and single quotes are
                    // doubled. For example, the key O'Hare becomes [Key]='O''Hare', and a null key
                    // matches ''.
                    num = factory.Update("F8_Options", new Factory.FieldCollect(new string[] { "Value" }), new Factory.FieldValueCollect(new object[] { option.value }), "[Key]='" + (option.key ?? string.Empty).Replace("'", "''") + "'");
                }
                catch (Exception exception)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return false;
                }
                // Only a negative count fails. Zero rows updated still counts as success.
                if (num < 0L)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = "更改失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, false);
                return true;
            }

            public virtual bool UpdateValueByKey(Option[] options, out string erMsg)
            {
                erMsg = string.Empty;
                // A transaction is requested so the batch is all or nothing, unless _factory is
                // already set, in which case its existing transaction is used.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, true);
                long num = -1L;
                try
                {
                    foreach (Option option in options)
                    {
                        // Null or empty keys are skipped here, whereas the single-option overload
                        // turns a null key into ''.
                        if (!string.IsNullOrEmpty(option.key))
                        {
                            num = factory.Update("F8_Options", new Factory.FieldCollect(new string[] { "Value" }), new Factory.FieldValueCollect(new object[] { option.value }), "[Key]='" + option.key.Replace("'", "''") + "'");
                            if (num < 0L)
                            {
                                // Rolls back every update already made in this batch, then closes.
                                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                                erMsg = "更改失败";
                                return false;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, true);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return false;
                }
                // Commits the batch. An empty array makes no updates, commits an empty
                // transaction, and returns true.
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, true);
                return true;
            }

            public virtual bool UpdateValueByLineId(long id, string value, out string erMsg)
            {
                erMsg = string.Empty;
                // The instance transaction flag drives both opening and closing, so this update is
                // transactional only when _isOpenTransaction is set.
                Factory factory = FactoryTranscation.OpenConnection(this._factory, this._isOpenTransaction);
                long num = -1L;
                try
                {
                    num = factory.Update("F8_Options", new Factory.FieldCollect(new string[] { "Value" }), new Factory.FieldValueCollect(new object[] { value }), "Id=" + id.ToString());
                }
                catch (Exception exception)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return false;
                }
                if (num < 0L)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, this._isOpenTransaction);
                    erMsg = "更改失败";
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, this._isOpenTransaction);
                return true;
            }

            public virtual bool UpdateEBOptionRow(int id, Factory.FieldCollect fields, Factory.FieldValueCollect values, out string erMsg)
            {
                erMsg = string.Empty;
                Factory factory = FactoryTranscation.OpenConnection(this._factory, false);
                try
                {
                    // The update count is ignored, so only an exception makes this method return
                    // false.
                    factory.Update("F8_Options", fields, values, "Id=" + id.ToString());
                }
                catch (Exception exception)
                {
                    FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, true, false);
                    erMsg = exception.ToString();
                    SitePublicFunction.RecordError(exception);
                    return false;
                }
                FactoryTranscation.CloseConnection(factory, this._isOpenTransaction, false, false);
                return true;
            }

            /// <summary>
            /// Pairs a key, matched against the [Key] column, with the value written to Value.
            /// </summary>
            public struct Option
            {
                public string key;
                public string value;
            }
        }
    }
}
