/*
 * Manages one visitor's shopping cart, stored as a row in F8_ShoppingCart with item rows in
 * F8_ShoppingCartDetail, and turns selected items into an order. Create runs Init, which binds the
 * instance ID to a cart in one of three ways: through the user's row, through the _cartkey cookie
 * for guests, or by claiming a released cart or inserting a new one. Most other methods then read
 * and write detail rows whose ShoppingCartId is that ID. Writes run between OpenFactory(true) and
 * CloseFactory, passing true on failure paths and false on success. Each successful write drops
 * the JSON cached under "ShoppingCart.ToJSONString" plus the cart ID, so ToJSONString rebuilds it.
 * A package purchase is stored as a top-level row plus child rows whose ParentId is the master
 * product ID, and Update, Remove and BuildOrder handle that group together.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using Shove;
using Shove.DatabaseFactory;
using Shove._Web;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business;
#region ShoppingCart
namespace SolteVex.Site.Service
{
    /// <summary>
    /// ShoppingCart
    /// 创建于 2014-05-30 15:02:05
    /// </summary>
    public class ShoppingCart : SolteVex.Site.Service.Base.Service
    {
        #region 附加属性
        /// <summary>
        /// 用户ID
        /// </summary>
        public long UserId
        { get; set; }
        /// <summary>
        /// 是否使用
        /// </summary>
        public bool IsUsed
        { get; set; }
        /// <summary>
        /// 应用时间
        /// </summary>
        public DateTime DateTime
        { get; set; }
        #endregion

        /// <summary>
        /// User the cart was built for, used for pricing and, in BuildOrder, for invoices, address
        /// ownership, points and payment. Init sets it only on its last step, so it stays null when
        /// Init fails or returns early for a guest whose cookie already names a cart.
        /// </summary>
        private User m_User;

        /// <summary>
        /// Static, so it serializes the claim-or-insert block in Init across all ShoppingCart
        /// instances in the process; without it two requests here could both select the same free
        /// cart row before either marks it used.
        /// </summary>
        private static object getCartLock = new object();
        /// <summary>
        /// Static lock held for nearly all of BuildOrder, so only one order is built at a time in
        /// this process, across all carts.
        /// </summary>
        private static object cartLocked = new object();

        #region 构造器
        /// <summary>
        /// TableName is set before Init runs. Init's result is ignored, so a failed Init still
        /// yields an instance, and callers rely on the ID checks that several methods make (ID
        /// below 1 is rejected).
        /// </summary>
        protected ShoppingCart(User user)
        {
            TableName = "F8_ShoppingCart";
            Init(user);
        }
        /// <summary>
        /// Only public way to build a cart; the constructor is protected.
        /// </summary>
        public static ShoppingCart Create(User user)
        {
            return new ShoppingCart(user);
        }
        #endregion

        #region 创建购物车
        /// <summary>
        /// 初始创建ShoppingCart
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool Init(User user)
        {
            // The factory is opened before any branch because both the logged-in lookup and the
            // claim-or-insert step below query on it; if it cannot open, Init returns false before
            // ID or cookies change.
            if (!OpenFactory(true))
            {
                return false;
            }

            // Guests are identified by the _cartkey cookie, which the end of Init writes as the
            // cart ID, a comma and a new GUID. For a cookie beginning "42," the split gives two
            // parts, so the factory is closed unused, ID becomes 42 and Init returns without
            // refreshing the cookie or setting m_User.
            if (user == null || !user.IsLogin)
            {
                string[] cookieval = SitePublicFunction.GetCookieParas("_cartkey", true).Split(',');
                // A cookie without a comma gives one part, so the guest falls through to the
                // claim-or-insert step with UserId left at its default.
                if (cookieval.Length > 1)
                {
                    CloseFactory(false);
                    // An unparsable first part gives -1; Init still returns true, and the methods
                    // that check ID below 1 then refuse to work.
                    ID = _Convert.StrToLong(cookieval[0], -1);

                    return true;
                }
            }
            else
            {
                object tmp = null;
                try
                {
                    // Logged-in users are found by their user ID; when no row comes back, ID is
                    // not assigned here and the block below gives this user a cart.
                    tmp = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("SELECT Id FROM F8_ShoppingCart WHERE UserId = " + user.ID));
                }
                catch (Exception err)
                {
                    CloseFactory(true);
                    SitePublicFunction.RecordError(err);

                    return false;
                }

                if (tmp != null)
                {
                    ID = _Convert.StrToLong(tmp.ToString(), -1);
                }

                // UserId is set even when no cart was found, so a claimed or inserted cart below
                // is written with this user's ID.
                UserId = user.ID;
            }

            // Reached for logged-in users without a cart and for guests without a usable cookie. A
            // cart with UserId below 1 and IsUsed 0 is claimed: it is stamped with UserId, IsUsed
            // and the current time, and its old detail rows are deleted. Carts released by Merge
            // (UserId -1) or by ClearGarbageData with UserId 0 match this query. Only when none is
            // found is a new row inserted.
            if (ID <= 0)
            {
                lock (getCartLock)
                {
                    try
                    {
                        object tmp = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select Id from F8_ShoppingCart where UserId < 1 AND IsUsed = 0"));
                        // The parsed ID must be above 0 for a reuse; a null or non-numeric result
                        // falls through to the insert.
                        if (tmp != null && _Convert.StrToLong(tmp.ToString(), -1) > 0)
                        {
                            ID = _Convert.StrToLong(tmp.ToString(), -1);
                            IsUsed = true;
                            Factory.Update("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed", "DateTime"), new Factory.FieldValueCollect(UserId, true, SitePublicFunction.FormatDateTimeToString(DateTime.Now)), "Id=" + tmp);
                            // Clears detail rows left under the reused cart, including rows Merge
                            // leaves behind after adding their quantity to another cart.
                            Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId = " + tmp);
                        }
                        else
                        {
                            ID = Factory.Insert("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed", "[DateTime]"), new Factory.FieldValueCollect(UserId, true, SitePublicFunction.FormatDateTimeToString(DateTime.Now)));
                        }
                    }
                    catch (Exception err)
                    {
                        CloseFactory(true);
                        SitePublicFunction.RecordError(err);

                        return false;
                    }
                }
            }

            CloseFactory(false);

            if (user == null || !user.IsLogin)
            {
                // Guests get a fresh cookie of the cart ID, a comma and a new GUID, with a
                // lifetime argument of 60 * 24 * 30 = 43200. Only the first part and the presence
                // of a comma are read back, by Init and Merge. Logged-in users get no cookie,
                // since their cart is found by UserId.
                SitePublicFunction.SaveCookieParas("_cartkey", ID + "," + Guid.NewGuid(), true, true, 60 * 24 * 30);
            }

            m_User = user;

            return true;
        }
        #endregion

        #region 合并购物车
        /// <summary>
        /// Moves the guest cart named in the _cartkey cookie into this cart. Returns false when
        /// this cart has no ID. Returns true without any work when the cookie has no comma or its
        /// first part does not parse to at least 1.
        /// </summary>
        public bool Merge(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                return false;
            }

            string[] cookieval = SitePublicFunction.GetCookieParas("_cartkey", true).Split(',');
            // _sids holds detail row IDs separated by commas; wrapping it in commas lets each ID
            // be replaced as a whole token, so replacing 12 cannot alter 112.
            string sids = "," + SitePublicFunction.GetCookieParas("_sids", false) + ",";

            if (cookieval.Length <= 1)
            {
                return true;
            }

            long tmpCartId = _Convert.StrToLong(cookieval[0], -1);
            if (tmpCartId < 1)
            {
                return true;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }

            long i = -1;
            try
            {
                // The guest cart is released first (UserId -1, IsUsed 0), which also makes it
                // claimable by a later Init. The returned count gates the move: when no row
                // matched, nothing is moved, and i = 0 still reaches the success branch below.
                i = Factory.Update("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed"), new Factory.FieldValueCollect(-1, 0), "Id=" + tmpCartId);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return false;
            }
            if (i > 0)
            {
                DataTable dtTmpCart = null, dtNowCart = null;
                try
                {
                    // Only Id and ProductId are read from the current cart, because guest lines
                    // are matched to it by ProductId alone.
                    dtTmpCart = Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "ProductId", "Quantity"), "ShoppingCartId=" + tmpCartId, "", 0, 0);
                    dtNowCart = Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "ProductId"), "ShoppingCartId=" + ID, "", 0, 0);
                }
                catch (Exception err)
                {
                    CloseFactory(true);
                    erMsg = err.Message;

                    SitePublicFunction.RecordError(err);
                    return false;
                }
                // Without a guest rows table the method returns false, closing the factory with
                // false.
                if (dtTmpCart == null)
                {
                    CloseFactory(false);
                    return false;
                }

                DataRow[] drs;
                foreach (DataRow dr in dtTmpCart.Rows)
                {
                    // A guest line whose product is already in this cart is folded in. The
                    // matching row's Quantity becomes Quantity plus the guest quantity, computed
                    // in SQL: 2 here plus 3 from the guest gives 5. The guest row itself stays
                    // under the released cart.
                    drs = dtNowCart == null ? new DataRow[] { } : dtNowCart.Select("ProductId=" + dr["ProductId"].ToString());
                    if (drs.Length > 0)
                    {
                        try
                        {
                            i = Factory.Update("F8_ShoppingCartDetail", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "Quantity+" + dr["Quantity"].ToString())), "Id=" + drs[0]["Id"].ToString());
                        }
                        catch (Exception err)
                        {
                            CloseFactory(true);
                            dtNowCart = null; dtNowCart = null;
                            erMsg = err.Message;

                            SitePublicFunction.RecordError(err);
                            return false;
                        }

                        // The selection cookie is repointed from the guest row to the surviving
                        // row, e.g. ",12,15," becomes ",30,15," when guest row 12 was folded into
                        // row 30.
                        sids = sids.Replace("," + dr["Id"].ToString() + ",", "," + drs[0]["Id"].ToString() + ",");
                    }
                    else
                    {
                        try
                        {
                            // Guest lines with a new product are moved by changing their
                            // ShoppingCartId, which keeps their row ID, so _sids needs no change
                            // for them.
                            i = Factory.Update("F8_ShoppingCartDetail", new Factory.FieldCollect("ShoppingCartId"), new Factory.FieldValueCollect(ID), "Id=" + dr["Id"].ToString());
                        }
                        catch (Exception err)
                        {
                            CloseFactory(true);
                            dtTmpCart.Dispose(); dtNowCart.Dispose();
                            erMsg = err.Message;

                            SitePublicFunction.RecordError(err);
                            dtTmpCart = null; dtNowCart = null;
                            return false;
                        }
                    }
                }
                dtNowCart = null; dtNowCart = null;
            }

            // i holds the count from the last Update run, or from the cart release when no rows
            // were moved. On success the guest cookie is deleted so the next Init does not bind to
            // the released cart, and _sids is saved without its outer commas.
            if (i >= 0)
            {
                CloseFactory(false);

                SitePublicFunction.DelCookie("_cartkey");
                SitePublicFunction.SaveCookieParas("_sids", sids.Trim(','), false);

                CacheData.Remove("ShoppingCart.ToJSONString" + ID);

                return true;
            }

            // Reached only when the last update returned a negative count.
            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.合并购物车失败_购物车数据转移失败_);
            return false;
        }
        #endregion

        #region 添加组合商品
        /// <summary>
        /// 添加组合类型商品
        /// </summary>
        /// <param name="masterCartDetail"></param>
        /// <param name="packageProductIds"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool AddCompositionProduct(ShoppingCartDetail masterCartDetail, string packageProductIds, out string erMsg)
        {
            // Adds a package purchase. It rejects a cart without an ID, a master product ID below
            // 1, or a product whose IsShow is false. It also rejects a product whose
            // ReleVirtualType is below 1; that value becomes the PackageId of every row in the
            // group.
            erMsg = string.Empty;
            if (ID < 1 || masterCartDetail.ProductId < 1 || !masterCartDetail.Product.IsShow)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.无效的商品信息);
                return false;
            }

            if (masterCartDetail.Product.ReleVirtualType < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.无效的套餐信息);
                return false;
            }

            // Outer commas are trimmed and empty entries dropped. So ",7,,8," gives the IDs 7 and
            // 8, while the stored PackageProIds text is "7,,8".
            packageProductIds = packageProductIds.Trim(',');
            string[] productIds = packageProductIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Checked after trimming, so a string of only commas counts as empty.
            if (string.IsNullOrEmpty(packageProductIds))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.套餐商品已被选完_组合商品加入购物车失败);
                return false;
            }

            int i;
            for (i = 0; i < productIds.Length; i++)
            {
                // Every ID must parse to at least 1 before the database is opened; one bad entry
                // rejects the whole package.
                if (_Convert.StrToLong(productIds[i], 0) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.传入参数不合规则_商品编码无效_);
                    return false;
                }
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }

            packageProductIds = packageProductIds.Trim(',');
            DataTable dt = null;
            // Selects the whole package group in this cart. That is every row with the same
            // PackageId and exact PackageProIds text whose ParentId is the master product, plus
            // the master row itself (ParentId below 1 and ProductId equal to the master). Single
            // quotes are doubled for the SQL literal.
            string condition = "ShoppingCartId=" + ID + " and PackageId=" + masterCartDetail.Product.ReleVirtualType + " and PackageProIds='" + packageProductIds.Replace("'", "''") + "' and (ParentId=" + masterCartDetail.ProductId + " or (ParentId<1 and ProductId=" + masterCartDetail.ProductId + "))";
            try
            {
                dt = Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Quantity"), condition, string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return false;
            }

            // If the group exists, the requested quantity is added to the first row's quantity and
            // every row of the group is set to that total. For example, 2 stored plus 1 requested
            // sets master and children to 3, so the group keeps one shared quantity.
            int Quantity = masterCartDetail.Quantity;
            long ret = -1;
            if (dt != null && dt.Rows.Count > 0)
            {
                Quantity += _Convert.StrToInt(dt.Rows[0]["Quantity"].ToString(), 0);
                if (!ShoppingCartDetail.Update(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(Quantity), condition, out erMsg))
                {
                    CloseFactory(true);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.加入购物车失败_更新本记录失败_);
                    return false;
                }
                ret = 1;
            }
            else
            {
                // A new group inserts the master row first, with ParentId -1. The child inserts
                // reuse the same arrays, so children carry the master's cart, quantity, PackageId
                // and PackageProIds.
                string[] fields = new string[] { "ShoppingCartId", "ProductId", "ParentId", "Quantity", "PackageId", "PackageProIds" };
                object[] vals = new object[] { ID, masterCartDetail.ProductId, -1, Quantity, masterCartDetail.Product.ReleVirtualType, packageProductIds };

                try
                {
                    ret = Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(vals));
                }
                catch (Exception err)
                {
                    CloseFactory(true);
                    erMsg = err.Message;

                    SitePublicFunction.RecordError(err);
                    return false;
                }

                // Children are inserted only after the master insert returned a positive ID. ret
                // ends as the last insert's result, which decides success below.
                if (ret > 0)
                {
                    // From here vals[2] is the master product ID, so each child row points at its
                    // master through ParentId.
                    vals[2] = masterCartDetail.ProductId;

                    for (i = 0; i < productIds.Length; i++)
                    {
                        // Child IDs are stored as the strings from the split; each was already
                        // checked to parse to at least 1.
                        vals[1] = productIds[i];
                        try
                        {
                            ret = Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(vals));
                        }
                        catch (Exception err)
                        {
                            CloseFactory(true);
                            erMsg = err.Message;

                            SitePublicFunction.RecordError(err);
                            return false;
                        }
                    }
                }
            }

            // ret is 1 after updating an existing group, or else the last insert's ID; anything
            // below 1 closes with true and reports the insert failure.
            if (ret > 0)
            {
                CloseFactory(false);

                CacheData.Remove("ShoppingCart.ToJSONString" + ID);

                return true;
            }

            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.加入购物车失败_失败记录插入_);
            return false;
        }
        #endregion

        #region 添加单个商品
        /// <summary>
        /// 添加单个商品
        /// </summary>
        /// <param name="cartDetail">购物详情</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool AddSingleProduct(ShoppingCartDetail cartDetail, out string erMsg)
        {
            // Adds one product line, merging it into an existing line when cart, product and
            // Params all match. With empty Params the match ignores Params, so any existing line
            // of that product is used.
            erMsg = string.Empty;

            if (cartDetail.ProductId < 1 || ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.无效的商品信息);
                return false;
            }

            long ret = -1;
            DataTable dt = null;
            string condition = "ShoppingCartId=" + ID + " and ProductId=" + cartDetail.ProductId;

            if (!string.IsNullOrEmpty(cartDetail.Params))
            {
                // Params is matched as exact text with single quotes doubled, so the same product
                // with different Params text becomes a separate line.
                condition += " and Params='" + cartDetail.Params.Replace("'", "''") + "'";
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }

            try
            {
                dt = Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "Quantity"), condition, string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return false;
            }

            // An existing line takes over the incoming object: its row ID and this cart's ID are
            // copied in, and the stored quantity is added. For example, 3 requested plus 2 stored
            // gives 5, which is then saved through cartDetail.Update.
            if (dt != null && dt.Rows.Count > 0)
            {
                cartDetail.ID = _Convert.StrToLong(dt.Rows[0]["Id"].ToString(), -1);
                cartDetail.ShoppingCartId = ID;
                cartDetail.Quantity += _Convert.StrToInt(dt.Rows[0]["Quantity"].ToString(), 0);

                // With option 11003 on, the merged total is compared with the product's stock and
                // rejected when larger. The message has [XXXX] replaced by the product name. The
                // factory is closed with false, as nothing has been written yet.
                if (Option.GetBoolean(11003) && cartDetail.Quantity > cartDetail.Product.Quantity)
                {
                    CloseFactory(false);
                    dt.Dispose();
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.产品数量不足以满足_XXXX_的订单_).Replace("[XXXX]", cartDetail.Product.Name);
                    return false;
                }

                dt.Dispose();
                // Update success maps to 1 and failure to 0, so a failed update reaches the ret
                // below 1 branch.
                ret = cartDetail.Update(out erMsg) ? 1 : 0;
            }
            else
            {
                if (Option.GetBoolean(11003) && cartDetail.Quantity > cartDetail.Product.Quantity)
                {
                    CloseFactory(false);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.产品数量不足以满足_XXXX_的订单_).Replace("[XXXX]", cartDetail.Product.Name);
                    return false;
                }

                // A new line stores the incoming quantity, description, Params, customized text
                // and department type under this cart.
                string[] fields = new string[] { "Quantity", "Description", "ShoppingCartId", "ProductId", "Params", "CustomizedDesc", "DepartmentTypeId" };
                object[] vals = new object[] { cartDetail.Quantity, cartDetail.Description, ID, cartDetail.ProductId, cartDetail.Params, cartDetail.CustomizedDesc, cartDetail.DepartmentTypeId };
                try
                {
                    ret = Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(vals));
                }
                catch (Exception err)
                {
                    CloseFactory(true);
                    erMsg = err.Message;

                    SitePublicFunction.RecordError(err);
                    return false;
                }
            }

            // The factory is closed with false before ret is checked, so a failed add reports the
            // insert-failure message without a close with true.
            CloseFactory(false);
            if (ret < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.加入购物车失败_失败记录插入_);
                return false;
            }

            CacheData.Remove("ShoppingCart.ToJSONString" + ID);

            return true;
        }
        #endregion

        #region 清空购物车
        /// <summary>
        /// 清除
        /// </summary>
        public bool Clear(out string erMsg)
        {
            // Deletes every detail row of this cart and keeps the cart row. Zero deleted rows
            // still counts as success, so clearing an empty cart returns true. The guest cookie is
            // deleted as well.
            erMsg = string.Empty;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }
            long i = -1;
            try
            {
                // Deletes by cart ID only; the cart row and its ID stay as they are.
                i = Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId = " + ID);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return false;
            }

            if (i >= 0)
            {
                CloseFactory(false);

                SitePublicFunction.DelCookie("_cartkey");

                CacheData.Remove("ShoppingCart.ToJSONString" + ID);

                return true;
            }

            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.清空购物车失败);
            return false;
        }
        #endregion

        #region 删除子购物车详情
        /// <summary>
        /// 删除指定购物车详情
        /// </summary>
        /// <param name="cartDetailIds">购物车详情IDs（为空删除当前所属的所有购物车详情）</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(string cartDetailIds, out string erMsg)
        {
            // Removes the listed top-level rows of this cart together with the child rows of any
            // package among them. IDs that do not load to a row, or that name a child row, are
            // skipped; if none remain, nothing is deleted and false is returned. The outer
            // ShoppingCartId filter keeps rows of other carts out even when their IDs are listed.
            erMsg = string.Empty;

            string[] ids = cartDetailIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            ShoppingCartDetail cartDetail = null;
            string masterCondition = string.Empty;
            string condition2 = string.Empty;
            for (int i = 0; i < ids.Length; i++)
            {
                // Each ID is loaded to learn whether it is top-level and a package master; an
                // unparsable ID is looked up as -1.
                cartDetail = ShoppingCartDetail.Create(_Convert.StrToLong(ids[i], -1));
                if (cartDetail.ID >= 1 && cartDetail.ParentId <= 0)
                {
                    masterCondition += cartDetail.ID + ",";
                    if (cartDetail.PackageId > 0)
                    {
                        condition2 += string.IsNullOrEmpty(condition2) ? string.Empty : " or ";
                        // Each package master adds one group clause. For master row 5 of product
                        // 100 in package 3 with PackageProIds "7,8", plus plain row 9, the final
                        // condition is ShoppingCartId=ID and (Id in (5,9) or (ParentId=100 and
                        // PackageId=3 and PackageProIds='7,8')).
                        condition2 += "(ParentId=" + cartDetail.ProductId + " and PackageId=" + cartDetail.PackageId + " and PackageProIds='" + (cartDetail.PackageProIds ?? string.Empty).Replace("'", "''") + "')";
                    }
                }
                cartDetail = null;
            }

            string condition = "ShoppingCartId=" + ID;
            if (!string.IsNullOrEmpty(masterCondition))
            {
                condition += " and (Id in (" + masterCondition.Trim(',') + ")";
                if (!string.IsNullOrEmpty(condition2))
                {
                    condition += " or " + condition2;
                }
                condition += ")";
            }
            else
            {
                // No id names a top-level item: nothing is removed.
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.通过ID删除购物车详情失败);
                return false;
            }

            long i2 = -1;

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }

            try
            {
                i2 = Factory.Delete("F8_ShoppingCartDetail", condition);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return false;
            }

            // Only a positive delete count is success. After it, a cart left with no rows also
            // loses the guest cookie, so the next Init claims or inserts a cart instead of binding
            // to this one.
            if (i2 > 0)
            {
                int contNum = Count("ShoppingCartId=" + ID, out erMsg);
                if (contNum < -1)
                {
                    CloseFactory(true);
                    return false;
                }
                else if (contNum == 0)
                {
                    SitePublicFunction.DelCookie("_cartkey");
                }
                CloseFactory(false);

                CacheData.Remove("ShoppingCart.ToJSONString" + ID);

                return true;
            }

            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.通过ID删除购物车详情失败);
            return false;
        }
        #endregion

        #region 获取指定购物车详情
        /// <summary>
        /// 获取相应购物车下指定商品
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public List<ShoppingCartDetail> ChildrensByObject(string condition, out string erMsg)
        {
            // Reads the detail rows of this cart that match an optional extra condition, e.g.
            // "ParentId<1" becomes "ParentId<1 and ShoppingCartId=42". An unset cart, a failed
            // open or a failed query returns an empty list rather than null, with erMsg set.
            erMsg = string.Empty;

            List<ShoppingCartDetail> list = new List<ShoppingCartDetail>();
            if (ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.当前用户的购物车信息错误_这是致命的错误);
                return list;
            }

            DataTable dt = null;
            if (!string.IsNullOrEmpty(condition))
            {
                condition += " and ";
            }
            condition += "ShoppingCartId=" + ID;

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return list;
            }

            try
            {
                // Columns come from ShoppingCartDetail.QueryFields so each row can build a detail
                // object through ShoppingCartDetail.Create.
                dt = Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect(ShoppingCartDetail.QueryFields), condition, string.Empty, 0, 0);
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return list;
            }

            CloseFactory(false);

            if (dt == null || dt.Rows.Count == 0)
            {
                return list;
            }

            foreach (DataRow dr in dt.Rows)
            {
                list.Add(ShoppingCartDetail.Create(dr));
            }

            dt.Dispose();
            return list;
        }
        #endregion

        #region 返回购物车数据
        /// <summary>
        /// 返回购物车数据，以JSON形式返回
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // Returns the cart as an array of object literals with unquoted keys, cached for 60
            // under the key the write methods clear. An empty cached value counts as a miss, and
            // an empty cart returns "[]" without caching.
            string erMsg = string.Empty;

            string value = CacheData.Get<string>("ShoppingCart.ToJSONString" + ID);
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }

            List<ShoppingCartDetail> list = ChildrensByObject(string.Empty, out erMsg);
            if (list == null || list.Count == 0)
            {
                return "[]";
            }

            StringBuilder sb = new StringBuilder("[");

            ProductPackage package;
            double marketPrice = 0, vipPrice = 0, discount = 1, discountPrice = 0;
            int maxIntegralToMoneyScale = 0;
            for(int i=0;i<list.Count;i++)
            {
                marketPrice = 0; vipPrice = 0; discount = 1;discountPrice=0;
                // Package child rows are priced from the package entry for their PackageId and
                // ProductId; if that entry has no ID, the prices stay 0 and the discount 1.
                // Top-level rows, including a package master, are priced for m_User and the line
                // quantity, which also returns the market price, discount and discounted price.
                if (list[i].ParentId > 0)
                {
                    package = ProductPackage.Create(list[i].PackageId, list[i].ProductId);
                    if (package.ID > 0)
                    {
                        vipPrice = package.DiscountPrice;
                        marketPrice = package.OrigPrice;
                        discount = package.Discount;
                        discountPrice = package.DiscountPrice;
                    }
                }
                else
                {
                    vipPrice = list[i].Product.GetGeneralPriceByUser(m_User, list[i].Quantity, out marketPrice, out discount,out discountPrice, out erMsg);
                }
                
                // A product's own MaxIntegralToMoney is used when above 0; otherwise its type's
                // value is used.
                maxIntegralToMoneyScale = list[i].Product.MaxIntegralToMoney > 0 ? list[i].Product.MaxIntegralToMoney : list[i].Product.Type.MaxIntegralToMoney;
                
                // A comma goes before every element except the first.
                sb.Append(i == 0 ? "" : ",");
                sb.Append("{Id:").Append(list[i].ID);//Id
                sb.Append(",ShoppingCartId:").Append(list[i].ShoppingCartId);//ShoppingCartId
                sb.Append(",ProductId:").Append(list[i].ProductId);//ProductId
                sb.Append(",ProductTypeId:").Append(list[i].Product.TypeId);//ProductTypeId
                sb.Append(",Quantity:").Append(list[i].Quantity);//Quantity
                sb.Append(",PriceOrig:").Append(marketPrice);//PriceOrig
                sb.Append(",PriceVip:").Append(vipPrice);//PriceVip
                sb.Append(",MarketPrice:").Append(list[i].Product.MarketPrice);//MarketPrice
                // Line total is quantity times the member price, e.g. 3 × 12.5 = 37.5.
                sb.Append(",ActualPrice:").Append(list[i].Quantity * vipPrice);//ActualPrice
                sb.Append(",Discount:").Append(discount);//Discount
                sb.Append(",Description:\"").Append(list[i].Description).Append("\"");//Description
                sb.Append(",Params:\"").Append(list[i].Params).Append("\"");//Params
                sb.Append(",OrigPriceFrom:\"").Append(list[i].OrigPriceFrom).Append("\"");//OrigPriceFrom
                sb.Append(",CustomizedDesc:\"").Append(list[i].CustomizedDesc).Append("\"");//CustomizedDesc
                sb.Append(",PrepaidAmount:").Append(list[i].PrepaidAmount);//PrepaidAmount
                sb.Append(",DepartmentTypeId:").Append(list[i].DepartmentTypeId);//DepartmentTypeId
                sb.Append(",RebateMoney:").Append(list[i].RebateMoney);//RebateMoney
                sb.Append(",ParentId:").Append(list[i].ParentId);//ParentId
                sb.Append(",PackageId:").Append(list[i].PackageId);//PackageId
                sb.Append(",PackageProIds:\"").Append(list[i].PackageProIds).Append("\"");//PackageProIds
                sb.Append(",AliaName:\"").Append(list[i].Product.AliaName).Append("\"");//Product.AliaName
                sb.Append(",StockQuantity:").Append(list[i].Product.Quantity);//Product.Quantity
                sb.Append(",SmallImageUrl:\"").Append(list[i].Product.SmallImageUrl).Append("\"");//Product.SmallImageUrl
                sb.Append(",Weight:").Append(list[i].Product.Weight);//Product.Weight
                sb.Append(",MaxIntegralToMoneyScale:").Append(maxIntegralToMoneyScale);//Product.MaxIntegralToMoney
                sb.Append("}");
            }

            sb.Append("]");
            string jsonValue = sb.ToString();
            sb = null;

            CacheData.Set("ShoppingCart.ToJSONString" + ID, jsonValue, 60);

            return jsonValue;
        }
        #endregion

        #region 更新
        /// <summary>
        /// Changes a line's quantity. VerifyUpdate requires this cart to have an ID, the line must
        /// have an ID, and with option 11003 on the new quantity may not exceed the product's
        /// stock.
        /// </summary>
        public bool Update(ShoppingCartDetail cartDetail, out string erMsg)
        {
            erMsg = string.Empty;

            if (!VerifyUpdate(out erMsg))
            {
                return false;
            }

            if (cartDetail.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.传入参数不合规则_购物车UD无效_);
                return false;
            }

            if (Option.GetBoolean(11003) && cartDetail.Quantity > cartDetail.Product.Quantity)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.产品数量不足以满足_XXXX_的订单_).Replace("[XXXX]", cartDetail.Product.Name);
                return false;
            }

            if (!OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return false;
            }

            bool ret = false;
            // Package rows are updated as a group so master and children keep one quantity. The
            // master product is the row's own ProductId when it is the master, or its ParentId
            // when it is a child. So any row of package 3 under product 100 sets every row of that
            // group in this cart.
            if (cartDetail.PackageId > 0)
            {
                long tmpProductId = 0;
                if (cartDetail.ParentId < 1)
                {
                    tmpProductId = cartDetail.ProductId;
                }
                else
                {
                    tmpProductId = cartDetail.ParentId;
                }

                string condition = "ShoppingCartId=" + ID + " and PackageProIds='" + (cartDetail.PackageProIds ?? string.Empty).Replace("'", "''") + "' and PackageId=" + cartDetail.PackageId + " and (ParentId=" + tmpProductId + " or (ParentId<1 and ProductId=" + tmpProductId + "))";
                ret = ShoppingCartDetail.Update(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(cartDetail.Quantity), condition, out erMsg);
            }
            else
            {
                ret = cartDetail.Update(out erMsg);
            }

            if (ret)
            {
                CloseFactory(false);
                CacheData.Remove("ShoppingCart.ToJSONString" + ID);
                return true;
            }

            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.填入订单详情失败_);
            return false;
        }
        #endregion

        #region 创建订单
        /// <summary>
        /// 根据购物车创建新订单
        /// </summary>
        /// <returns></returns>
        public Order BuildOrder(string ids, long deliveryId,string completeAddress, string deliveryTime, long companyId, int payWay,string payPwd,bool isUseBanlance, int invoiceType, string invoiceTitle, long taxInvoiceId, int userIntegral, string couponIds, string giftCouponIds, string remark, int deviceType, out string erMsg)
        {
            // Loads the whole cart first; an empty cart fails before the lock is taken, and
            // everything after runs under cartLocked.
            List<ShoppingCartDetail> carts = ChildrensByObject(string.Empty, out erMsg);
            if (carts.Count == 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.当前用户的购物车信息错误_这是致命的错误);
                return null;
            }

            lock (cartLocked)
            {
                erMsg = string.Empty;

                Order order = Order.Create();
                List<OrderDetail> details = new List<OrderDetail>();
                List<Coupon> couponsForUser = new List<Coupon>();
                List<Coupon> giftCouponsForUser = new List<Coupon>();

                bool isUseIntegral = Option.GetBoolean(11010); // 支持积分抵消金额
                float integralCanUseMoney = _Convert.StrToFloat(Option.GetInt(11016).ToString(), 0f);
                bool isUseInvoice = Option.GetBoolean(11174);
                bool isUseDeliveryTime = Option.GetBoolean(11173);
                bool isUseCoupon = Option.GetBoolean(11011);
                bool isUseGiftCoupon = Option.GetBoolean(11051);
                bool IsProduceIntegral = Option.GetBoolean(11017);
                float integralBasic = _Convert.StrToFloat(Option.GetInt(11018).ToString(), 0f); // 下订单积分计算基数
                bool isLimitCashOnDelivery = Option.GetBoolean(11004);
                double cashOnDeliveryMaxMoney = _Convert.StrToDouble(Option.GetInt(11012).ToString(), 0d);
                Option.GetBoolean(11002);
                bool isUseStock = Option.GetBoolean(11003);
                int freeCarriageFlag = Option.GetInt(11035);

                string cartDetailIds = string.Empty;
                // An ids value of "-1" orders the whole cart. Otherwise ids is wrapped in commas
                // so IndexOf matches whole IDs (",5," does not match 15). Each listed top-level
                // row is kept, and a kept package master brings its child rows with it. ids is
                // then rebuilt as the kept top-level IDs, e.g. "5,9,", which Remove uses after the
                // order is saved.
                if (ids != "-1")
                {
                    //重新整理新购物车数据
                    ids = "," + ids + ",";
                    List<ShoppingCartDetail> newCarts = new List<ShoppingCartDetail>();
                    for (int i = 0; i < carts.Count; i++)
                    {
                        // Rows not listed, and child rows even when listed, stay out of the order.
                        if (ids.IndexOf("," + carts[i].ID + ",") >= 0 && carts[i].ParentId <= 0)
                        {
                            cartDetailIds += carts[i].ID + ",";
                            newCarts.Add(carts[i]);
                            if (carts[i].PackageId > 0)
                            {
                                for (int k = 0; k < carts.Count; k++)
                                {
                                    // PackageProIds is compared as exact text, matching how
                                    // AddCompositionProduct wrote the group.
                                    if (carts[k].ParentId == carts[i].ProductId && carts[k].PackageId == carts[i].PackageId && carts[k].PackageProIds == carts[i].PackageProIds)
                                    {
                                        newCarts.Add(carts[k]);
                                    }
                                }
                            }
                        }
                    }
                    carts = newCarts;
                    newCarts = null;
                    ids = cartDetailIds;
                }

                bool isStockEnough = false;
                // With stock checking on, each short line adds its message to erMsg before the
                // method returns null, so the caller sees all shortages at once, not only the
                // first.
                if (isUseStock)
                {
                    for (int i = 0; i < carts.Count; i++)
                    {
                        if (carts[i].Product.Quantity < carts[i].Quantity)
                        {//库存不足
                            erMsg += SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.产品数量不足以满足_XXXX_的订单_, carts[i].Product.AliaName);
                            isStockEnough = true;
                        }
                    }
                    if (isStockEnough)
                    {
                        return null;
                    }
                }

                OrderDetail detail = null;
                ProductPackage package = null;
                double marketPrice = 0, vipPrice = 0, discount = 1, discountPrice = 0;
                for (int i = 0; i < carts.Count; i++)
                {
                    marketPrice = 0; discountPrice = 0; vipPrice = 0; discount = 1;
                    // Pricing follows ToJSONString: package children take their package entry's
                    // prices, and other rows are priced for m_User and the quantity.
                    if (carts[i].ParentId > 0)
                    {
                        package = ProductPackage.Create(carts[i].PackageId, carts[i].ProductId);
                        if (package.ID > 0)
                        {
                            vipPrice = package.DiscountPrice;
                            marketPrice = package.OrigPrice;
                            discount = package.Discount;
                        }
                        package = null;
                    }
                    else
                    {
                        vipPrice = carts[i].Product.GetGeneralPriceByUser(m_User, carts[i].Quantity, out marketPrice, out discount, out discountPrice, out erMsg);
                    }

                    detail = OrderDetail.Create();
                    detail.ProductId = carts[i].ProductId;
                    detail.ProductName = carts[i].Product.AliaName;
                    detail.ProductPic = carts[i].Product.SmallImageUrl;
                    detail.ProductCode = carts[i].Product.ProductCode;
                    detail.PriceOrig = marketPrice;
                    detail.PriceVip = vipPrice;
                    detail.PrepaidAmount = carts[i].PrepaidAmount;
                    detail.Quantity = carts[i].Quantity;
                    detail.Weight = carts[i].Product.Weight;
                    detail.ActualPrice = carts[i].Quantity * vipPrice;
                    detail.Integral = carts[i].Product.Integral;
                    detail.Discount = discount;
                    detail.CustomizedDesc = carts[i].CustomizedDesc;
                    detail.DepartmentTypeId = carts[i].DepartmentTypeId;
                    detail.Params = carts[i].Params;
                    detail.Description = carts[i].Description;
                    detail.ParentId = carts[i].ParentId;
                    detail.PackageId = carts[i].PackageId;
                    detail.PackageProIds = carts[i].PackageProIds;
                    details.Add(detail);
                    detail = null;

                    // Order totals accumulate per line: weight, member-price money and prepaid
                    // amount are each multiplied by quantity, and product names are joined with
                    // commas. For example, lines of 2 × 30 and 1 × 15 give a TotalMoney of 75.
                    order.TotalWeight += carts[i].Product.Weight * carts[i].Quantity;
                    order.TotalMoney += vipPrice * carts[i].Quantity;
                    order.TotalPrepaidAmount += carts[i].PrepaidAmount * carts[i].Quantity;
                    order.ProductNames += string.IsNullOrEmpty(order.ProductNames) ? carts[i].Product.AliaName : "," + carts[i].Product.AliaName;
                }

                // With invoices on, type 4 stores the given title, and type 6 requires a tax
                // invoice that TaxInvoice.Create resolves for m_User. Whatever the type, it is
                // then stored on the order.
                if (isUseInvoice)
                {
                    if (invoiceType == 4)
                    {
                        if (invoiceTitle.Length < 0)
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.订单成功添加_新增发票信息失败);
                            return null;
                        }
                        order.InvoiceTitle = invoiceTitle;
                    }
                    else if (invoiceType == 6)
                    {
                        TaxInvoice ti = TaxInvoice.Create(m_User, taxInvoiceId);
                        if (ti.ID < 1)
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.无效的增值税发票信息);
                            return null;
                        }
                        order.TaxInvoiceId = ti.ID;
                        ti = null;

                    }
                    order.IsInvoice = (SitePublicEnum.InvoicesType)invoiceType;
                }

                // Each coupon ID must load and must not repeat an ID already accepted in this
                // order. It must also pass CheckIsValid against the priced details. Accepted
                // values are summed into CouponToMoney, which is subtracted together with points
                // further down.
                if (isUseCoupon && couponIds.Length > 0)
                {
                    string[] tmpCouponIds = couponIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Coupon coupon = null;
                    double couponValue = 0;
                    for (int m = 0; m < tmpCouponIds.Length; m++)
                    {
                        coupon = Coupon.Create(_Convert.StrToLong(tmpCouponIds[m], -1));
                        if (coupon.ID < 1)
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.订单优惠券无效);
                            return null;
                        }
                        if (couponsForUser.Exists(c => c.ID == coupon.ID))
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.订单优惠券无效);
                            return null;
                        }
                        if (!coupon.CheckIsValid(details, SitePublicEnum.CouponType.优惠券, -1, out couponValue, out erMsg))
                        {
                            return null;
                        }
                        order.CouponToMoney += couponValue;
                        couponsForUser.Add(coupon);
                        coupon = null;
                    }
                    order.CouponIDs = string.Join(",", tmpCouponIds);
                    tmpCouponIds = null;
                }

                // Gift cards arrive as pairs joined by '-', e.g. "12-345": the first part is the
                // card ID and the second is passed to CheckIsValid. Each card's value is
                // subtracted from TotalMoney straight away.
                if (isUseGiftCoupon && giftCouponIds.Length > 0)
                {
                    string[] tmpGiftCouponIds = giftCouponIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    Coupon coupon = null;
                    for (int m = 0; m < tmpGiftCouponIds.Length; m++)
                    {
                        string[] keyVal = tmpGiftCouponIds[m].Split('-');

                        if (keyVal.Length < 2)
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.传入参数不合规则_礼品卡编码无效_);
                            return null;
                        }

                        coupon = Coupon.Create(_Convert.StrToLong(keyVal[0], -1));
                        double couponValue = 0;
                        if (coupon.ID < 1)
                        {
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.订单优惠券无效);
                            return null;
                        }

                        if (!coupon.CheckIsValid(details, SitePublicEnum.CouponType.礼品卡, _Convert.StrToLong(keyVal[1], -1), out couponValue, out erMsg))
                        {
                            return null;
                        }
                        giftCouponsForUser.Add(coupon);
                        order.TotalMoney -= couponValue;//礼品卡面额从总额中直接减去
                        coupon = null;
                    }
                    if (tmpGiftCouponIds.Length > 0)
                    {
                        order.GiftCouponIDs = string.Join(",", tmpGiftCouponIds);
                        tmpGiftCouponIds = null;
                    }
                }

                // Points fail first when above the user's balance. They convert at the option
                // 11016 rate divided by 100: 500 points at rate 10 give 500 × 10 / 100 = 50. The
                // cap adds up each detail's ActualPrice times its product's MaxIntegralToMoney
                // divided by 100. A 300 line at 20 gives 60, so 50 passes.
                if (isUseIntegral && userIntegral > 0)
                {//使用会员积分抵消金额
                    if (userIntegral > m_User.Integral)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.会员所用积分大于现有积分进法兑换);
                        return null;
                    }
                    double integralToMoney = userIntegral * integralCanUseMoney / 100f;
                    double integralToMoneyMax = 0;
                    for (int i = 0; i < details.Count; i++)
                    {
                        integralToMoneyMax += details[i].Product.MaxIntegralToMoney * details[i].ActualPrice / 100;
                    }
                    if (integralToMoney > integralToMoneyMax)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.会员所用积分大于产品积分金额允许抵消的最大金额);
                        return null;
                    }
                    order.UsedIntegral = userIntegral;
                    order.IntegralToMoney = integralToMoney;
                }

                // This amount sets the free-carriage threshold, the cash-on-delivery cap and
                // earned points. Carriage is added later, and gift cards were already taken out of
                // TotalMoney.
                double actualMoney = order.TotalMoney - order.IntegralToMoney - order.CouponToMoney;

                //配送方式
                UserDeliveryAddress userDeliveryAddress = UserDeliveryAddress.Create(deliveryId);
                // The address must exist and belong to m_User. Its contact and region fields are
                // copied onto the order, while the street text comes from completeAddress.
                if (userDeliveryAddress.ID < 1 || userDeliveryAddress.UserId != m_User.ID)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.配送方式有误_);//以备万一，页面必须得传入“配送方式”参数
                    return null;
                }

                order.DeliveryAddressId = deliveryId;
                order.Mobile = userDeliveryAddress.Mobile;
                order.CountryId = userDeliveryAddress.CountryId;
                order.ProvinceId = userDeliveryAddress.ProvinceId;
                order.CityId = userDeliveryAddress.CityId;
                order.AreaId = userDeliveryAddress.AreaId;
                order.Address = completeAddress;
                order.Telephone = userDeliveryAddress.Telephone;
                order.PostCode = userDeliveryAddress.PostCode;
                order.Receiver = userDeliveryAddress.Contacter;
                order.Email = userDeliveryAddress.Email;

                //物流公司
                CarriageCompany carriageCompany = CarriageCompany.Create(companyId);
                bool toCover = false;
                double cost = 0;
                // With option 11006 on, a carrier is required. Freight comes from the order's
                // region and total weight. A negative result fails with GetFreight's message, and
                // toCover comes back for the cash-on-delivery check.
                if (Option.GetBoolean(11006) && carriageCompany.ID < 1)
                {//物流
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.未选择物流公司);
                    return null;
                }
                order.CarriageWayId = carriageCompany.CarriageWayId;
                order.CarriageCompanyId = companyId;
                cost = carriageCompany.GetFreight(order.CountryId, order.ProvinceId, order.CityId, order.AreaId, order.TotalWeight, out toCover, out erMsg);
                if (cost < 0)
                {
                    return null;
                }
                // A positive threshold makes carriage free once actualMoney reaches it. With a
                // threshold of 99, an order of 120 gives cost 0, while at 98.5 the freight stays.
                if (freeCarriageFlag > 0)
                {
                    if (actualMoney >= freeCarriageFlag)
                    {
                        cost = 0;
                    }
                }
                order.CarriageCost = cost;
                // Way 3 needs a carrier that returned toCover. With the cap on, actualMoney
                // (freight not included) must also not exceed the cap.
                if (payWay == 3)
                {
                    if (!toCover)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.所选配送不支持货到付款);
                        return null;
                    }
                    if (isLimitCashOnDelivery && cashOnDeliveryMaxMoney < actualMoney)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.不支持货到付款_支付金额超限);
                        return null;
                    }
                }

                userDeliveryAddress = null; carriageCompany = null;

                // ActualTotalMoney adds freight to actualMoney, e.g. 80 owed with cost 10 gives
                // 90.
                order.ActualTotalMoney = actualMoney + cost;

                // Ways outside 1 to 7 are rejected; this check runs after the way 3 checks above.
                if (payWay < 1 || payWay > 7)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.不支持所选支付方式_);
                    return null;
                }
                order.PayType = (SitePublicEnum.OrderPayType)payWay;

                // Balance payments need the pay password, which must match the stored value
                // case-insensitively as the MD5 of payPwd plus SitePublicFunction.PublicKey. Way 1
                // requires the balance to cover ActualTotalMoney and takes all of it from the
                // balance. Way 4 with isUseBanlance takes what the balance covers and leaves the
                // rest online: 150 owed with 100 balance gives 100 and 50.
                if (payWay == 1 || (payWay == 4 && isUseBanlance == true))
                {//1在线支付 4 预存款和在线混合 
                    if (!m_User.PayPassword.Equals(Shove._Security.Encrypt.MD5(payPwd + SitePublicFunction.PublicKey, "utf-8"), StringComparison.InvariantCultureIgnoreCase))
                    {//支付密码没通过
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.支付密码不正确_);
                        return null;
                    }
                    if (payWay == 1)
                    {
                        if (order.ActualTotalMoney > m_User.Balance)
                        {//余额不足
                            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.账户余额不足创建订单失败_);
                            return null;
                        }
                        order.UseBanlance = order.ActualTotalMoney;
                    }
                    else
                    {
                        if (order.ActualTotalMoney <= m_User.Balance)
                        {
                            order.UseBanlance = order.ActualTotalMoney;
                        }
                        else
                        {
                            order.UseBanlance = m_User.Balance;
                        }
                        order.UseOnlineMoney = order.ActualTotalMoney - order.UseBanlance;
                    }
                }
                else if (payWay == 4)
                {//线上支付时
                    // Way 4 without balance is paid fully online; other ways set neither amount
                    // here.
                    order.UseOnlineMoney = order.ActualTotalMoney;
                }

                if (isUseDeliveryTime)
                {
                    order.DeliveryTime = deliveryTime;
                }
                order.Description = remark;
                order.UserId = m_User.ID;
                order.OrderType = SitePublicEnum.OrderType.普通;
                // The order starts at Status 1, the same value sent in the first status message
                // after saving.
                order.Status = 1;
                order.DateTime = DateTime.Now;
                order.DeviceType = (SitePublicEnum.DeviceDataType)deviceType;

                // Earned points are actualMoney divided by the base and truncated, e.g. 257 / 10
                // gives 25.
                if (IsProduceIntegral)
                {
                    order.ProduceIntegral = (int)(actualMoney / integralBasic);
                }

                // Order number is the local time to the second plus up to five fractional-second
                // digits, with trailing zeros dropped by the F specifier.
                order.OrderNo = DateTime.Now.ToString("yyyyMMddHHmmssFFFFF");

                // <<<开启备份订单事物（独立）
                if (!m_User.OpenFactory(true))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                    return null;
                }
                // Everything from this insert to m_User.CloseFactory(false) runs on m_User's
                // factory, opened with true just above. Each failure in that span calls
                // m_User.CloseFactory(true) before returning null.
                order = m_User.Order.Add(order, out erMsg);
                if (order == null || order.ID < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.订单成功添加_订单详情失败);
                    m_User.CloseFactory(true);
                    return null;
                }

                // Each detail gets the new order ID before it is added through the order; a
                // returned detail with an ID below 1 ends the build.
                for (int i = 0; i < details.Count; i++)
                {
                    details[i].OrderId = order.ID;
                    detail = order.OrderDetail.Add(details[i], out erMsg);
                    if (detail.ID < 1)
                    {
                        m_User.CloseFactory(true);
                        return null;
                    }
                }
                details = null;

                // Coupons and gift cards accepted earlier are marked used only now, inside the
                // same factory span as the order.
                for (int i = 0; i < couponsForUser.Count; i++)
                {
                    couponsForUser[i].Status = SitePublicEnum.CouponStatus.已使用;
                    if (!couponsForUser[i].Update(out erMsg))
                    {
                        m_User.CloseFactory(true);
                        return null;
                    }
                }
                couponsForUser = null;

                for (int i = 0; i < giftCouponsForUser.Count; i++)
                {
                    giftCouponsForUser[i].Status = SitePublicEnum.CouponStatus.已使用;
                    if (!giftCouponsForUser[i].Update(out erMsg))
                    {
                        m_User.CloseFactory(true);
                        return null;
                    }
                }
                giftCouponsForUser = null;

                // Redeemed points are taken off and earned points added as two separate changes,
                // both tied to this order.
                if (order.UsedIntegral > 0)
                {
                    if (!m_User.ChangeIntegral(-order.UsedIntegral, order, SitePublicEnum.OperType.购物消费, "订单会员积分抵消金额", out erMsg))
                    {
                        m_User.CloseFactory(true);
                        return null;
                    }
                }
                if (order.ProduceIntegral > 0)
                {
                    if (!m_User.ChangeIntegral(order.ProduceIntegral, order, SitePublicEnum.OperType.购物消费, "订单消费获取积分", out erMsg))
                    {
                        m_User.CloseFactory(true);
                        return null;
                    }
                }

                // Stock moves only with stock checking on: each product loses the line quantity
                // from Quantity and gains it in SaleCount. If saving a product fails, the
                // in-memory counts of entries 0 through the failing one are restored before
                // closing with true.
                if (isUseStock)
                {
                    for (int i = 0; i < carts.Count; i++)
                    {
                        carts[i].Product.Quantity -= carts[i].Quantity;carts[i].Product.SaleCount += carts[i].Quantity;
                        if (!carts[i].Product.Update(false, out erMsg))
                        {
                            for (int k = i; k >= 0; k--)
                            { carts[k].Product.Quantity += carts[k].Quantity; carts[k].Product.SaleCount -= carts[k].Quantity; }
                            CacheData.Remove("Order." + this.ID);
                            m_User.CloseFactory(true);
                            return null;
                        }
                    }
                }
                carts = null;
                m_User.CloseFactory(false);
                // 开启备份订单事物（独立）>>>

                order.SendOrderStatusMsg(1, out erMsg);
                
                // After the close, these steps cannot undo the saved order. Coupons are donated
                // for it, and balance payments are attempted with failures only logged. Way 3
                // changes the order state and sends its message; if that change fails, null is
                // returned although the order is already saved.
                CouponCollection cs = CouponCollection.Create(SitePublicEnum.CouponType.优惠券);
                cs.DonateByOrder(m_User, order, out  erMsg);

                if (payWay == 1 || (payWay == 4 && isUseBanlance == true))
                {
                    if (!order.Pay(out erMsg))
                    {
                        SitePublicFunction.RecordMsg("订单支付失败：" + erMsg);
                    }
                }
                else if (payWay == 3)
                {//线下支付
                    if (!order.ChangeState((int)SitePublicEnum.OrderStatus.等待发货, out erMsg))
                    {
                        return null;
                    }
                    order.SendOrderStatusMsg((int)SitePublicEnum.OrderStatus.等待发货, out erMsg);
                }

                // The ordered rows leave the cart through the rebuilt ids; a failure is only
                // logged and the order is still returned.
                if (!this.Remove(ids, out erMsg))
                {
                    SitePublicFunction.RecordMsg("删除购物详情失败：" + erMsg);
                }

                return order;
            }
        }
        #endregion

        #region 获取购物车下购物详情数量
        /// <summary>
        /// 获取购物车下购物详情数量
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public int Count(string condition, out string erMsg)
        {
            // Counts detail rows across all carts unless condition narrows it, e.g.
            // "ShoppingCartId=42". Returns -1 when the factory cannot open or the query throws.
            erMsg = string.Empty;
            string sql = "select count(1) from F8_ShoppingCartDetail";
            object count = null;
            if (!string.IsNullOrEmpty(condition))
            {
                sql += " where " + condition;
            }

            if (!OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.打开事务连接失败);
                return -1;
            }

            try
            {
                count = Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(sql));
            }
            catch (Exception err)
            {
                CloseFactory(true);
                erMsg = err.Message;

                SitePublicFunction.RecordError(err);
                return -1;
            }
            CloseFactory(false);
            // A null scalar or unparsable text also gives -1, the same as a failed query.
            if (count == null)
            {
                return -1;
            }
            return _Convert.StrToInt(count.ToString(), -1);
        }
        #endregion


        #region 验证更新数据是否合法合理
        /// <summary>
        /// Accepts every add without checks.
        /// </summary>
        public override bool VerifyAdd(out string erMsg)
        {
            erMsg = string.Empty;
            return true;
        }
        #endregion
        #region 验证更新数据是否合法合理
        /// <summary>
        /// Called by Update; a cart whose ID is below 1 cannot be updated.
        /// </summary>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            if (ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicFunction.SystemReturnCode.当前用户的购物车信息错误_这是致命的错误);
                return false;
            }
	        return true;
        }
        #endregion

        #region 清除购物车垃圾数据
        /// <summary>
        /// 清除购物车垃圾数据
        /// </summary>
        public static bool ClearGarbageData()
        {
            // Static housekeeping on its own DBFactory, independent of any cart instance. The
            // cutoff is 30 days before now, formatted the same way Init stamps DateTime.
            DBFactory dbf = DBFactory.Create(false);

            try
            {
                // 1、删除30天前生成的没有用户信息的购物车详情，并将这些购物车置为未使用
                dbf.Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId in (select Id from F8_ShoppingCart where IsUsed=1 and UserId is null and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-30)) + "')");
                // The release matches UserId null or 0. Carts released with UserId 0 satisfy
                // Init's UserId < 1 AND IsUsed = 0 query and are reused, and their old details are
                // deleted at that point.
                dbf.Factory.Update("F8_ShoppingCart", new Shove.DatabaseFactory.Factory.FieldCollect("IsUsed"), new Shove.DatabaseFactory.Factory.FieldValueCollect(false), "IsUsed=1 and (UserId is null or UserId=0) and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-30)) + "'");
            }
            catch (Exception err)
            {
                // A failure in either statement closes with true and returns false.
                dbf.CloseFactory(true);
                SitePublicFunction.RecordError(err);
                return false;
            }

            dbf.CloseFactory(false);
            return true;
        }
        #endregion
    }
    #endregion
}
