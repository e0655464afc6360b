/*
 * Opens or reuses a database Factory and later finishes it, so a method can either join a
 * transaction its caller already owns or start and end its own. OpenConnection returns a passed
 * factory untouched, and otherwise creates a new one from FactoryManager and, if asked, begins a
 * transaction on it. The CloseConnection overloads roll back or commit according to the error flag
 * and then close the connection. They return false when the work must be treated as unfinished or
 * the connection is left open. Callers must pair each OpenConnection with a CloseConnection that
 * uses the same sub-transaction flag.
 */
using Shove.DatabaseFactory;
namespace SolteVex.Site.Business
{
	public class FactoryTranscation
	{
		/// <summary>
		/// 开启数据库连接
		/// </summary>
		public static Factory OpenConnection(Factory factory,bool isHaveSubTransaction)
		{
            // A non-null factory belongs to an outer caller, so it is returned as it is and no new
            // transaction is begun on it here.
            if (factory==null)
            {
                Factory oFactory = new FactoryManager().factory;
                if (isHaveSubTransaction)
                {
                    // If BeginTransaction throws, the factory is still returned, so the caller
                    // goes on without a transaction instead of failing.
                    try
                    {
                        oFactory.BeginTransaction();
                    }
                    catch
                    {
                        return oFactory;
                    }
                    return oFactory;
                }
                else
                {
                    return oFactory;
                }
            }
            else
            {
                return factory;
            }
		}
		/// <summary>
		/// 关闭数据库连接(方式一:当上层传入了事务对象)
		/// </summary>
		/// <param name="isHaveParentTransaction">是否有父事务,true不操作父事务,false需要操作事务</param>
		public static bool CloseConnection(Factory factory,bool isHaveParentTransaction,bool isError,bool isHaveSubTransaction)
		{
            if (factory == null) return true;

            // A factory inherited from an outer caller is only rolled back and closed on error; on
            // success this returns false and leaves it open with its transaction pending for the
            // owner to finish.
            if (isHaveParentTransaction)//如果继承外层事务
            {
                if (isError)
                {
                    try
                    {
                        factory.RollbackTranscation();
                        factory.Close();
                        factory = null;
                    }
                    catch
                    {
                        return true;
                    }
                    return true;
                }
                else
                {
                    return false;   
                }
            }
            else if(isHaveSubTransaction)
            {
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
                    // A failed commit closes the connection and returns false, while a failed
                    // rollback falls through and is closed below with a result of true.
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
        /// 关闭数据库连接(方式二:当上层只传入是否有错的判断)
        /// </summary>
        public static bool CloseConnection(Factory factory, bool isError, bool isHaveSubTransaction)
        {
            if (factory == null) return true;
            
            // Here false means the commit or rollback itself threw, and in that case Close is not
            // called.
            if (isError)
            {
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
            else
            {
                if (isHaveSubTransaction)
                {
                    try
                    {
                        factory.CommitTranscation();
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            factory.Close();
            return true;
        }
        /// <summary>
        /// 关闭连接: the caller began the transaction; an error rolls it back, else it is committed.
        /// </summary>
        public static bool CloseConnection(Factory factory, bool isError)
        {
            // Same as the three-argument overload with isHaveSubTransaction set to true, so the
            // factory is expected to carry a transaction begun by the caller.
            return CloseConnection(factory, isError, true);
        }

        public static bool CloseConnection(Factory factory)
        {
            return CloseConnection(factory, false, true);
        }
	}
}
