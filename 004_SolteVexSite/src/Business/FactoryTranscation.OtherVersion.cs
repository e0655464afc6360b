/*
 * Opens and closes Shove database factories so that a caller can either reuse a factory handed in
 * from outside, along with its transaction, or get a new one, with or without its own transaction.
 * OpenConnection returns a supplied factory untouched, and otherwise builds one through
 * FactoryManager. The CloseConnection overloads use their flags to decide whether to leave the
 * connection to its owner, roll back, commit, and close. Only CloseConnection commits or rolls
 * back, so the transaction flag given to OpenConnection should match the one given to
 * CloseConnection.
 */
namespace SolteVex.Site.Business
{
    using Shove.DatabaseFactory;

    public class FactoryTranscation
    {
        /// <summary>
        /// 打开数据库连接
        /// <param name="factory">内部工厂，如果为null，则新建一个工厂</param>
        /// <param name="isHaveSubTransaction">是否开启事务</param>
        /// </summary>
        public static Factory OpenConnection(Factory factory, bool isHaveSubTransaction)
        {
            // A factory passed in is returned as is, and no transaction is begun on it even when
            // isHaveSubTransaction is true, so its owner keeps control of commit and rollback.
            if (factory != null)
            {
                return factory;
            }
            Factory item = new FactoryManager().factory;
            if (!isHaveSubTransaction)
            {
                return item;
            }
            // If BeginTransaction throws, the new factory is still returned, just without a
            // transaction, and the caller gets no sign of the failure.
            try
            {
                item.BeginTransaction();
                return item;
            }
            catch
            {
                return item;
            }
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <param name="factory">数据库工厂，如果为null，则直接返回</param>
        /// <param name="isHaveParentTransaction">是否是子事务</param>
        /// <param name="isError">是否回滚事务或关闭数据库连接</param>
        /// <param name="isHaveSubTransaction">是否有子事务</param> 
        public static bool CloseConnection(Factory factory, bool isHaveParentTransaction, bool isError, bool isHaveSubTransaction)
        {
            if (factory == null)
            {
                return true;
            }
            // Inside a parent transaction, success returns false and leaves the connection open
            // for the owner to commit. An error rolls back the whole shared transaction and
            // closes, returning true even if that throws.
            if (isHaveParentTransaction)
            {
                if (!isError)
                {
                    return false;
                }
                try
                {
                    factory.RollbackTranscation();
                    factory.Close();
                    // Setting the parameter to null clears only this method's local copy, not the
                    // caller's reference.
                    factory = null;
                    return true;
                }
                catch
                {
                    return true;
                }
            }
            if (isHaveSubTransaction)
            {
                // Rollback failures are swallowed and a failed commit returns false; the connection
                // is closed either way.
                try
                {
                    if (isError)
                    {
                        factory.RollbackTranscation();
                    }
                    else
                    {
                        factory.CommitTranscation();
                    }
                }
                catch
                {
                    // A commit that throws closes the connection and reports false. A rollback
                    // that throws falls through to the close below and reports true.
                    if (!isError)
                    {
                        factory.Close();
                        return false;
                    }
                }
            }
            factory.Close();
            factory = null;
            return true;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        /// <param name="factory">数据库工厂，如果为null，则直接返回</param>
        /// <param name="isError">是否回滚事务或关闭数据库连接</param>
        /// <param name="isHaveSubTransaction">是否有子事务</param> 
        public static bool CloseConnection(Factory factory, bool isError, bool isHaveSubTransaction)
        {
            // This overload has no parent-transaction case, so it always treats the factory as its
            // own to finish.
            if (factory == null)
            {
                return true;
            }
            if (isError)
            {
                // The rollback runs only when this call owns a transaction. If the rollback
                // throws, the method returns false without reaching Close.
                if (isHaveSubTransaction)
                {
                    try
                    {
                        factory.RollbackTranscation();
                    }
                    catch
                    {
                        return false;
                    }
                }
                factory.Close();
                return true;
            }
            if (isHaveSubTransaction)
            {
                try
                {
                    factory.CommitTranscation();
                }
                catch
                {
                    // A failed commit returns false here, before the Close call below.
                    return false;
                }
            }
            factory.Close();
            return true;
        }
    }
}
