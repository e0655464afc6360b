/*
 * Keeps each visitor's shopping cart as a row in F8_ShoppingCart, keeps its lines in
 * F8_ShoppingCartDetail, and turns selected lines into an order. Create calls Init, which settles
 * the cart Id in one of three ways: from the "_cartkey" cookie for anonymous visitors, from the
 * UserId lookup for logged-in users, or otherwise by claiming a released row or inserting a new
 * one. The add, update, merge, remove and clear methods each open the inherited Factory, change
 * rows, close it, and drop the cached cart text keyed by the cart Id, which ToJSONString rebuilds
 * on the next call. A package is stored as a master row with ParentId below 1 plus accessory rows
 * whose ParentId is the master's ProductId, tied together by PackageId and PackageProIds, and the
 * add, update, remove and order paths keep those rows together. BuildOrder prices the lines and
 * applies invoice, coupons, points, freight and payment split before saving through the user's own
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using SolteVex.Site.Business;
using SolteVex.Site.Cache;
using SolteVex.Site.Service.Base;
using Shove;
using Shove.DatabaseFactory;
using Shove._Security;

namespace SolteVex.Site.Service
{
    /// <summary>
    /// 业务实体类：购物车
    /// </summary>
    public class ShoppingCart : Base.Service
    {
        /// <summary>
        /// The user passed to Create, or null for an anonymous visitor. Init stores it,
        /// ToJSONString and BuildOrder pass it to product pricing, and BuildOrder also reads its
        /// Id, points, balance and pay password, so BuildOrder needs it to be non-null.
        /// </summary>
        private User m_User;

        #region 属性

        /// <summary>
        /// 用户ID 
        /// </summary>
        public long UserId { get; set; }

        /// <summary>
        /// IsUsed 
        /// </summary>
        public bool IsUsed { get; set; }

        /// <summary>
        /// DateTime 
        /// </summary>
        public DateTime DateTime { get; set; }

        #endregion

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="user">用户对象</param>
        protected ShoppingCart(User user)
        {
            this.TableName = "F8_ShoppingCart";

            // The bool returned by Init is not kept. The methods below check ID < 1 themselves to
            // refuse work on a cart that got no id.
            this.Init(user);

        }

        /// <summary>
        /// 创建购物车
        /// </summary>
        /// <param name="user">用户对象,不传为未登录</param>
        public static ShoppingCart Create(User user)
        {
            // Passing null, or a user whose IsLogin is false, gives an anonymous cart that is
            // tracked through the "_cartkey" cookie.
            return new ShoppingCart(user);
        }

        /// <summary>
        /// A static lock, so one lock object is shared by every ShoppingCart in the process. It
        /// serialises the claim-or-insert step in Init, so two threads in this process do not pick
        /// the same released cart row at the same moment.
        /// </summary>
        private static object getCartLock = new object();
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="user">用户对象</param>
        private bool Init(User user)
        {
            if (!this.OpenFactory(true))
            {
                return false;
            }
            if (user == null || !user.IsLogin)
            {
                // The cookie value is written below as "<id>,<guid>". A value with no comma splits
                // into a single element, so it fails the Length > 1 test and the code falls
                // through to claiming a cart.
                string[] arrcarts = SitePublicFunction.GetCookieParas("_cartkey", true).Split(new char[] { ',' });
                if (arrcarts.Length > 1)
                {
                    // The early return has to close the factory that was opened above, because it
                    // skips the CloseFactory call near the end of Init. The id is taken from the
                    // cookie as it stands, and a value that does not parse becomes -1.
                    this.CloseFactory(false);
                    this.ID = _Convert.StrToLong(arrcarts[0], -1);                    
                    return true;
                }
            }
            else
            {
                object objValue = null;
                try
                {
                    // A user with no cart row gets null back here. ID is then left as it was, so
                    // the ID <= 0 branch below gives the user a cart.
                    objValue = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("SELECT Id FROM F8_ShoppingCart WHERE UserId = " + user.ID));
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
                if (objValue != null)
                {
                    this.ID = _Convert.StrToLong(objValue.ToString(), -1);
                }
                // This is set whether or not a row was found. It is the UserId that a claimed or
                // inserted row receives below, while an anonymous cart keeps the default of 0.
                this.UserId = user.ID;
            }
            object obj;
            if (this.ID <= 0)
            {
                // The select and the update that follows must run as one step under the lock.
                // Otherwise another request in this process could read the same row with IsUsed =
                // 0 before it is marked as used.
                lock (getCartLock)
                {
                    try
                    {
                        // A released cart is any row with UserId below 1 and IsUsed = 0. Merge
                        // produces such rows by setting UserId -1, and ClearGarbageData produces
                        // them by resetting IsUsed, so old cart ids are recycled here.
                        obj = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs("select Id from F8_ShoppingCart where UserId < 1 AND IsUsed = 0"));
                        if (obj != null && _Convert.StrToLong(obj.ToString(), -1) > 0)
                        {
                            this.ID = _Convert.StrToLong(obj.ToString(), -1);
                            this.IsUsed = true;
                            // The claimed row is re-stamped with the current UserId and time and
                            // marked as used. Its old detail rows are then deleted, so the new
                            // owner starts with an empty cart, because Merge leaves matched lines
                            // behind on the cart it releases.
                            this.Factory.Update("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed", "DateTime"), new Factory.FieldValueCollect(UserId, true, SitePublicFunction.FormatDateTimeToString(DateTime.Now)), "Id=" + obj);
                            this.Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId = " + obj);
                        }
                        else
                        {
                            // No released row exists, so a new cart row is inserted. The value
                            // that Insert returns is taken directly as the new cart ID.
                            ID = this.Factory.Insert("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed", "[DateTime]"), new Factory.FieldValueCollect(UserId, true, SitePublicFunction.FormatDateTimeToString(DateTime.Now)));
                        }
                    }
                    catch (Exception ex)
                    {
                        this.CloseFactory(true);
                        SitePublicFunction.RecordError(ex);
                        return false;
                    }
                }
            }
            this.CloseFactory(false);
            // The cookie is written again on every anonymous Init, even when the id came from the
            // cookie. This refreshes its lifetime, and the guid part is new each time.
            if (user == null || !user.IsLogin)
            {
                SitePublicFunction.SaveCookieParas("_cartkey", this.ID + "," + Guid.NewGuid(), true, true, 43200);//匿名购物车保存一个月
            }
            this.m_User = user;
            return true;
        }  
        #region 合并购物车

        /// <summary>
        /// 合并（匿名）购物车
        /// </summary>
        public bool Merge(out string erMsg)
        {
            // Merge folds the anonymous cart named in "_cartkey" into this logged-in cart and then
            // forgets the cookie. It returns true without touching the database when there is no
            // usable cookie. It returns false only when this cart has no id, when the factory
            // cannot be opened, or on an exception.
            erMsg = string.Empty;
            if (this.ID < 1)
            {
                return false;
            }

            SitePublicFunction.RecordMsg("this.ID : " + this.ID);

            string[] arrcarts = SitePublicFunction.GetCookieParas("_cartkey", true).Split(new char[] { ',' });
            // The "_sids" value is wrapped in commas so that whole ids can be replaced below. For
            // example, ",1," does not match inside ",11,".
            string selectCartIDs = ","+SitePublicFunction.GetCookieParas("_sids", false)+ ",";
            if (arrcarts.Length <= 1)
            {
                return true;
            }
            long userCartID = _Convert.StrToLong(arrcarts[0], -1);
            if (userCartID < 1)
            {
                return true;
            }

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            long i = -1;
            try
            {
                // The anonymous cart is released by setting UserId -1 and IsUsed 0, which makes it
                // claimable by Init. Its detail rows are only read after this point. When no row
                // matched, i becomes 0, the loop is skipped, and Merge still reports success.
                i = this.Factory.Update("F8_ShoppingCart", new Factory.FieldCollect("UserId", "IsUsed"), new Factory.FieldValueCollect(-1, 0), "Id=" + userCartID);
                if (i > 0)
                {
                    DataTable anomDt = this.Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "ProductId", "Quantity"), "ShoppingCartId=" + userCartID, "", 0, 0);
                    // Only the Id and ProductId of this cart's lines are needed, because matching
                    // is by ProductId alone. The Params and package columns of the matched line
                    // are therefore kept as they are.
                    DataTable meDt = this.Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "ProductId"), "ShoppingCartId=" + ID, "", 0, 0);
                    foreach (DataRow dr in anomDt.Rows)
                    {
                        // If the same product is already in this cart, its row's Quantity is
                        // raised in the database by the anonymous quantity, and the anonymous row
                        // stays on the released cart. Otherwise the anonymous row is moved by
                        // changing its ShoppingCartId.
                        DataRow[] drs = meDt.Select("ProductId=" + dr["ProductId"].ToString());
                        if (drs.Length > 0)
                        {
                            //存在相同产品 修改匿名购物车详情信息
                            i = this.Factory.Update("F8_ShoppingCartDetail", new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(new Factory.FieldValueCalculate("Quantity", "Quantity" + "+" + dr["Quantity"].ToString())), "Id=" + drs[0]["Id"].ToString());
                            // Keeps the selection pointing at surviving rows. With "_sids" =
                            // "7,9", where anonymous row 9 is merged into this cart's row 15,
                            // ",7,9," becomes ",7,15,", and the value saved later is "7,15".
                            selectCartIDs = selectCartIDs.Replace("," + dr["Id"].ToString() + ",", "," + drs[0]["Id"].ToString() + ",");
                        }
                        else
                        {
                            //不存在相同产品 直接转移赋值
                            i = this.Factory.Update("F8_ShoppingCartDetail", new Factory.FieldCollect("ShoppingCartId"), new Factory.FieldValueCollect(ID), "Id=" + dr["Id"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // Only a negative result counts as failure here. A detail update or cart update that
            // affected 0 rows still leads to success.
            if (i >= 0)
            {
                this.CloseFactory(false);
                //移除cookie 保存的 匿名购物车id
                SitePublicFunction.DelCookie("_cartkey");
                //添加的选中项
                SitePublicFunction.SaveCookieParas("_sids", selectCartIDs.Trim(new char[] { ',' }), false, false);
                // Drops the cached JSON so that the next ToJSONString reflects the merged lines.
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                return true;
            }
            this.CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.合并购物车失败);
            return false;
        }
        /// <summary>
        /// 是否存在相同套餐(比较:产品id,套餐id,配件id)
        /// </summary>
        /// <param name="masterCartDetail"></param>
        /// <param name="packageProductIds"></param>
        /// <returns></returns>
        public bool AddCompositionProduct(ShoppingCartDetail masterCartDetail, string packageProductIds, out string erMsg)
        {
            // Adds a package: a master product together with the accessory products chosen for it.
            // The package id comes from the master product's ReleVirtualType, and the product must
            // be shown (IsShow) and the package id must be at least 1.
            erMsg = string.Empty;
            if (this.ID < 1 || masterCartDetail.ProductId < 1 || !masterCartDetail.Product.IsShow)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.添加购物车项目有误);
                return false;
            }

            if (masterCartDetail.Product.ReleVirtualType < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.不是有效的配送安装套餐);
                return false;
            }
            // Outer commas are trimmed first, so ",3,5," is stored and compared as "3,5". The
            // comparison is exact text, so "3,5" and "5,3" count as different package instances.
            packageProductIds = packageProductIds.Trim(new char[] { ',' });
            string[] proIds = packageProductIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (string.IsNullOrEmpty(packageProductIds))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.套餐下未关联任何配件);
                return false;
            }
            // Every accessory id must parse to a number of at least 1, otherwise the whole add is
            // refused before the database is opened.
            for (int k = 0; k < proIds.Length; k++)
            {
                if (_Convert.StrToLong(proIds[k], 0) < 1)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.相关参数错误);
                    return false;
                }
            }


            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            packageProductIds = packageProductIds.Trim(new char[] { ',' });
            DataTable dt = null;
            // This condition matches both the master row (ParentId < 1 with ProductId set to the
            // master) and its accessory rows (ParentId set to the master) for this cart, package
            // and accessory list. Update and Remove rebuild the same shape to act on a whole
            // instance.
            string condition = "ShoppingCartId=" + ID + " and PackageId=" + masterCartDetail.Product.ReleVirtualType + " and PackageProIds='" + packageProductIds + "' and (ParentId=" + masterCartDetail.ProductId + " or (ParentId<1 and ProductId=" + masterCartDetail.ProductId + "))";
            try
            {
                dt = this.Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Quantity"), condition, String.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            int quantity = masterCartDetail.Quantity;
            long i = -1;
            try
            {
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The new quantity is the first matching row's quantity plus the requested
                    // one, and it is then written to every row of the instance. With 2 already in
                    // the cart and 1 added, the master and all accessories become 3.
                    quantity += _Convert.StrToInt(dt.Rows[0]["Quantity"].ToString(), 0);
                    if (!ShoppingCartDetail.Update(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(quantity), condition, out erMsg))
                    {
                        this.CloseFactory(true);
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.添加购物车详情失败);
                        return false;
                    }
                    i = 1;
                }
                else
                {
                    // In a new instance every row gets the same quantity, PackageId and
                    // PackageProIds. Only ProductId and ParentId differ between rows.
                    string[] fields = new string[] { "ShoppingCartId", "ProductId", "ParentId", "Quantity", "PackageId", "PackageProIds" };
                    object[] filedValues = new object[] { ID, masterCartDetail.ProductId, -1, quantity, masterCartDetail.Product.ReleVirtualType, packageProductIds };
                    i = this.Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(filedValues));
                    if (i > 0)
                    {
                        // The same value array is reused. Each accessory row gets ParentId set to
                        // the master's ProductId and its own accessory id as ProductId. ParentId
                        // -1 marks the master row inserted just before.
                        filedValues[2] = masterCartDetail.ProductId;
                        for (int j = 0; j < proIds.Length; j++)
                        {
                            filedValues[1] = proIds[j];
                            i = this.Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(filedValues));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }

            // After inserts, i holds the result of the last accessory insert, so success is judged
            // on that row.
            if (i > 0)
            {
                this.CloseFactory(false);
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                return true;
            }
            this.CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.添加购物车详情失败);
            return false;
        }

        /// <summary>
        /// 加入普通产品
        /// </summary>
        /// <param name="cartDetail"></param>
        /// <returns></returns>
        public bool AddSingleProduct(ShoppingCartDetail cartDetail, out string erMsg)
        {
            // Adds an ordinary product line. An existing line with the same product, and with the
            // same Params when Params is given, has its quantity raised. Otherwise a new detail
            // row is inserted.
            erMsg = string.Empty;
            if (cartDetail.ProductId < 1 || this.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.添加购物车项目有误);
                return false;
            }

            long i = -1;
            DataTable dt = null;
            string condition = "ShoppingCartId=" + this.ID + " and ProductId=" + cartDetail.ProductId;
            // Params is only added to the filter when it is non-empty, with single quotes doubled
            // inside the literal. With empty Params, any row of the product matches, whatever
            // Params that row holds.
            if (!string.IsNullOrEmpty(cartDetail.Params))
            {
                condition += " and Params='" + cartDetail.Params.Replace("'", "''") + "'";
            }

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            try
            {
                dt = this.Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect("Id", "Quantity"), condition, String.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                cartDetail.ID = _Convert.StrToLong(dt.Rows[0]["Id"].ToString(), -1);
                cartDetail.ShoppingCartId = this.ID;
                // The caller's cartDetail object is changed in place: it takes the row's ID and
                // cart id, and its Quantity becomes the combined total. These changes remain even
                // if the stock check below rejects it.
                cartDetail.Quantity += _Convert.StrToInt(dt.Rows[0]["Quantity"].ToString(), 0);
                // With stock management on, the check is made on the combined quantity. For
                // example, 3 already in the cart plus 2 added against stock 4 gives 5 > 4, which
                // is refused with the product name put into the message.
                if (Option.GetBoolean(SitePublicEnum.OptionKey.是否开启库存管理) && cartDetail.Quantity > cartDetail.Product.Quantity)
                {
                    this.CloseFactory(false);
                    dt.Dispose();
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.库存不足).Replace("[XXXX]", cartDetail.Product.Name);
                    return false;
                }
                dt.Dispose();
                // The row is saved through the detail object's own Update. Its bool result is
                // turned into 1 or 0 so that it shares the i < 1 check with the insert path.
                i = cartDetail.Update(out erMsg) ? 1 : 0;
            }
            else
            {
                // A new line is checked against stock using only its own quantity.
                if (Option.GetBoolean(SitePublicEnum.OptionKey.是否开启库存管理) && cartDetail.Quantity > cartDetail.Product.Quantity)
                {
                    this.CloseFactory(false);
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.库存不足).Replace("[XXXX]", cartDetail.Product.Name);
                    return false;
                }
                string[] fields = new string[] { "Quantity", "Description", "ShoppingCartId", "ProductId", "Params", "CustomizedDesc", "DepartmentTypeId" };
                object[] filedValues = new object[] { cartDetail.Quantity, cartDetail.Description, this.ID, cartDetail.ProductId, cartDetail.Params, cartDetail.CustomizedDesc, cartDetail.DepartmentTypeId };
                try
                {
                    i = this.Factory.Insert("F8_ShoppingCartDetail", new Factory.FieldCollect(fields), new Factory.FieldValueCollect(filedValues));
                }
                catch (Exception ex)
                {
                    this.CloseFactory(true);
                    erMsg = ex.Message;
                    SitePublicFunction.RecordError(ex);
                    return false;
                }
            }
            this.CloseFactory(false);
            // The factory is closed before i is checked, so a failed insert or update closes it in
            // the same way as a success.
            if (i < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.添加购物车详情失败);
                return false;
            }
            CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
            return true;
        }

        #endregion

        #region 清空-移除-根据条件获取购物车详情

        /// <summary>
        /// 清空购物车
        /// </summary>
        public bool Clear(out string erMsg)
        {
            // Deletes every detail row of this cart, while the cart row itself is kept. Deleting
            // zero rows still counts as success, so clearing an already empty cart returns true.
            erMsg = string.Empty;

            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            long i = -1;
            try
            {
                i = this.Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId = " + this.ID);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            if (i >= 0)
            {
                this.CloseFactory(false);
                //移出cookies
                SitePublicFunction.DelCookie("_cartkey");
                // The cookie is removed as well, so an anonymous visitor gets a fresh cart from
                // Init on the next request.
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                return true;
            }
            this.CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.清空购物车失败);
            return false;
        }
        /// <summary>
        /// 移除指定购物车详情
        /// </summary>
        /// <param name="cartDetailIds"></param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Remove(string cartDetailIds, out string erMsg)
        {
            // Removes the listed cart lines, loading each id as a detail. Only rows with an id of
            // at least 1 and ParentId <= 0 are taken, so listing an accessory id on its own does
            // nothing. Removing a package master also removes the accessories of that instance.
            erMsg = string.Empty;

            string[] ids = cartDetailIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            ShoppingCartDetail scart = null;
            string conIds = string.Empty;
            string conPackage = string.Empty;
            for (int index = 0; index < ids.Length; index++)
            {
                scart = ShoppingCartDetail.Create(_Convert.StrToLong(ids[index], -1));
                if (scart.ID >= 1 && scart.ParentId <= 0)
                {
                    conIds = conIds + scart.ID + ",";
                    if (scart.PackageId > 0)
                    {
                        conPackage += string.IsNullOrEmpty(conPackage) ? string.Empty : " or ";
                        // Each package master adds a clause for its accessory rows: rows with
                        // ParentId set to the master's ProductId and the same PackageId and
                        // PackageProIds. Clauses for several masters are joined with " or ".
                        conPackage += "(ParentId=" + scart.ProductId + " and PackageId=" + scart.PackageId + " and PackageProIds='" + scart.PackageProIds + "')";
                    }
                }
            }
            // For example, ids "10,12" where 12 is a package master gives "ShoppingCartId=5 and
            // (Id in (10,12) or (ParentId=… and PackageId=… and PackageProIds='…'))". The cart
            // filter keeps the delete inside this cart.
            string condition = "ShoppingCartId=" + this.ID;
            if (!string.IsNullOrEmpty(conIds))
            {
                condition += " and (Id in (" + conIds.Trim(new char[] { ',' }) + ")";
                if (!string.IsNullOrEmpty(conPackage))
                {
                    condition += " or " + conPackage;
                }
                condition += ")";
            }
            else
            {
                // No id names a top-level item: nothing is removed.
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.清空购物车失败);
                return false;
            }
            ids = null;

            scart = null;
            long i = -1;
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            try
            {
                // Success requires at least one deleted row, unlike Clear. Once the cart becomes
                // empty, the cart cookie is deleted too.
                i = this.Factory.Delete("F8_ShoppingCartDetail", condition);
                if (i > 0)
                {
                    // Count opens and closes the factory itself while the factory opened above is
                    // still in use here.
                    int antCount = this.Count("ShoppingCartId=" + this.ID, out erMsg);
                    if (antCount < -1)
                    {
                        this.CloseFactory(true);
                        return false;
                    }
                    if (antCount == 0)
                    { SitePublicFunction.DelCookie("_cartkey"); }
                }
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return false;
            }
            if (i > 0)
            {
                this.CloseFactory(false);
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                return true;
            }
            this.CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.清空购物车失败);
            return false;
        }
        /// <summary>
        /// 获取购物车详情
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public List<ShoppingCartDetail> ChildrensByObject(string condition, out string erMsg)
        {
            // Returns the detail rows of this cart, optionally narrowed by a SQL condition. An
            // empty list is returned both for an empty cart and on every failure, so only erMsg
            // tells the two apart.
            erMsg = string.Empty;
            List<ShoppingCartDetail> lt = new List<ShoppingCartDetail>();
            if (this.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.购物车ID为空);
                return lt;
            }

            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return lt;
            }
            DataTable dt = null;
            // The caller's condition is joined to the cart filter with "and". For example,
            // "ParentId<1" becomes "ParentId<1 and ShoppingCartId=5". An empty condition gives the
            // cart filter alone.
            if (!string.IsNullOrEmpty(condition))
            {
                condition += " and ";
            }
            condition += "ShoppingCartId=" + this.ID;
            try
            {
                dt = this.Factory.Open("F8_ShoppingCartDetail", new Factory.FieldCollect(ShoppingCartDetail.QueryFields), condition, String.Empty, 0, 0);
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return lt;
            }
            this.CloseFactory(false);
            if (dt == null || dt.Rows.Count == 0)
            {
                return lt;
            }
            foreach (DataRow dr in dt.Rows)
            {
                // Each row is turned into a detail object from the columns listed in
                // ShoppingCartDetail.QueryFields.
                lt.Add(ShoppingCartDetail.Create(dr));
            }
            dt.Dispose();
            return lt;
        }

        #endregion
        /// <summary>
        /// 获取Json字符串
        /// </summary>
        /// <returns></returns>
        public string ToJSONString()
        {
            // Builds the cart as a bracketed list of object literals, with unquoted property names
            // and text values written between double quotes as they are. The text is cached per
            // cart id, and every method here that changes lines removes that cache entry.
            string erMsg = string.Empty;
            string jsonStr = CacheData.Get<string>("ShoppingCart.ToJSONString" + this.ID);
            if (!string.IsNullOrEmpty(jsonStr))
            { return jsonStr; }

            List<ShoppingCartDetail> lt = this.ChildrensByObject(string.Empty, out erMsg);
            if (lt == null || lt.Count == 0)
            {
                // An empty cart, or a read that failed, returns "[]" without caching, so the next
                // call reads the database again.
                return "[]";
            }
            StringBuilder sb = new StringBuilder("[");
            ProductPackage pp = null;
            double orig = 0, money = 0, discount = 1, priceVip = 0;
            int maxIntegralToMoney = 0;
            for (int i = 0; i < lt.Count; i++)
            {
                orig = 0; money = 0; discount = 1; priceVip = 0;
                // Accessory rows take the package prices from ProductPackage for this PackageId
                // and ProductId. If no package record exists, they keep the reset values of price
                // 0 and discount 1.
                if (lt[i].ParentId > 0)
                {
                    pp = ProductPackage.Create(lt[i].PackageId, lt[i].ProductId);
                    if (pp.ID > 0)
                    {
                        money = pp.DiscountPrice;
                        orig = pp.OrigPrice;
                        discount = pp.Discount;
                        priceVip = pp.DiscountPrice;
                    }
                }
                else
                {
                    // Top-level rows are priced for this user and quantity. The returned value is
                    // emitted as PriceVip and used for ActualPrice, and the orig and discount out
                    // values fill PriceOrig and Discount.
                    money = lt[i].Product.GetGeneralPriceByUser(m_User, lt[i].Quantity, out orig, out discount, out priceVip, out erMsg);
                }
                // The product's own limit applies when it is above 0, otherwise the product type's
                // limit is used. BuildOrder uses the same rule to cap how much points can pay.
                maxIntegralToMoney = lt[i].Product.MaxIntegralToMoney > 0 ? lt[i].Product.MaxIntegralToMoney : lt[i].Product.Type.MaxIntegralToMoney;
                // ActualPrice is quantity times unit price. For example, 3 × 12.5 gives 37.5.
                sb.Append((i == 0 ? "" : ",") + "{Id:" + lt[i].ID
                    + ",ShoppingCartId:" + lt[i].ShoppingCartId
                    + ",ProductId:" + lt[i].ProductId
                    + ",ProductTypeId:" + lt[i].Product.TypeId
                    + ",Quantity:" + lt[i].Quantity
                    + ",PriceOrig:" + orig
                    + ",PriceVip:" + money
                    + ",MarketPrice:" + lt[i].Product.MarketPrice
                    + ",ActualPrice:" + (lt[i].Quantity * money)
                    + ",Discount:" + discount
                    + ",Description:\"" + lt[i].Description + "\""
                    + ",Params:\"" + lt[i].Params + "\""
                    + ",OrigPriceFrom:\"" + lt[i].OrigPriceFrom + "\""
                    + ",CustomizedDesc:\"" + lt[i].CustomizedDesc + "\""
                    + ",PrepaidAmount:" + lt[i].PrepaidAmount
                    + ",DepartmentTypeId:" + lt[i].DepartmentTypeId
                    + ",RebateMoney:" + lt[i].RebateMoney
                    + ",ParentId:" + lt[i].ParentId
                    + ",PackageId:" + lt[i].PackageId
                    + ",PackageProIds:\"" + lt[i].PackageProIds + "\""

                    + ",AliaName:\"" + lt[i].Product.AliaName + "\""
                    + ",StockQuantity:" + lt[i].Product.Quantity
                    + ",SmallImageUrl:\"" + lt[i].Product.SmallImageUrl + "\""
                    + ",Weight:" + lt[i].Product.Weight
                    + ",MaxIntegralToMoneyScale:" + maxIntegralToMoney
                    + "}");
            }
            sb.Append("]");

            jsonStr = sb.ToString();
            sb = null;
            // Cached for 60 in CacheData's expiry unit, so a change made elsewhere that does not
            // remove this key shows up only after the entry expires.
            CacheData.Set("ShoppingCart.ToJSONString" + this.ID, jsonStr, 60);
            return jsonStr;
        }
        #region 方法
        /// <summary>
        /// 更新购物车
        /// </summary>
        /// <param name="cartDetail">购物车详情</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public bool Update(ShoppingCartDetail cartDetail, out string erMsg)
        {
            // Sets a line's quantity after checking that the cart has an id, that the line has an
            // id, and, when stock management is on, that the quantity is within stock. For a
            // package line, the quantity is written to every row of the same instance.
            erMsg = string.Empty;

            if (!this.VerifyUpdate(out erMsg))
            {
                return false;
            }
            if (cartDetail.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.购物车详情ID为空);
                return false;
            }
            if (Option.GetBoolean(SitePublicEnum.OptionKey.是否开启库存管理) && cartDetail.Quantity > cartDetail.Product.Quantity)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.库存不足).Replace("[XXXX]", cartDetail.Product.Name);
                return false;
            }
            if (!this.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return false;
            }
            bool isSuccess = false;
            try
            {
                if (cartDetail.PackageId > 0)
                {
                    long productId = 0;
                    // The key product of the instance is the master's ProductId. A master uses its
                    // own ProductId, and an accessory uses its ParentId, which holds the master's
                    // ProductId.
                    if (cartDetail.ParentId < 1)
                    {
                        productId = cartDetail.ProductId;
                    }
                    else
                    {
                        productId = cartDetail.ParentId;
                    }
                    // This is the same instance condition that AddCompositionProduct builds. Rows
                    // of the instance always share one quantity, so changing any of them changes
                    // all of them.
                    string conditon = "ShoppingCartId=" + this.ID + " and PackageProIds='" + cartDetail.PackageProIds + "' and PackageId=" + cartDetail.PackageId + " and (ParentId=" + productId + " or (ParentId<1 and ProductId=" + productId + "))";
                    isSuccess = ShoppingCartDetail.Update(new Factory.FieldCollect("Quantity"), new Factory.FieldValueCollect(cartDetail.Quantity), conditon, out erMsg);
                }
                else
                {
                    isSuccess = cartDetail.Update(out erMsg);
                }
            }
            catch (Exception ex)
            {
                // The cached text is removed even on failure, so the next read comes from the
                // database.
                CloseFactory(true);
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                erMsg = ex.Message;
                return false;
            }

            if (isSuccess)
            {
                CloseFactory(false);
                CacheData.Remove("ShoppingCart.ToJSONString" + this.ID);
                return true;
            }
            CloseFactory(true);
            erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.更新购物车详情失败);
            return false;
        }

        /// <summary>
        /// 从购物车生成订单
        /// </summary>
        /// <param name="ids">订单详情内容Id,以逗号,分割,为空即为所有项</param>
        /// <param name="delivery">配送地址</param>
        /// <param name="payWay">支付方式</param>
        /// <param name="invoiceText">发票信息</param>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public Order BuildOrder(string ids, long deliveryId, string completeAddress, string deliveryTime, long companyId, int payWay, string payPwd, bool isUseBanlance,
            int invoiceType, string invoiceTitle, long taxInvoiceId, int userIntegral, string couponIds, string giftCouponIds, string remark,int deviceType, out string erMsg)
        {
            // Builds, saves and settles an order from cart lines. It validates and prices the
            // lines, applies invoice, coupons, gift cards and points, works out freight and the
            // balance/online payment split, and then saves everything through the user's factory.
            // Every check that fails returns null with erMsg set.
            erMsg = string.Empty;

            Order anom = Order.Create();
            List<OrderDetail> lsod = new List<OrderDetail>();
            List<Coupon> lscon = new List<Coupon>();
            List<Coupon> lsGiftCon = new List<Coupon>();
            bool isUseIntegral = Option.GetBoolean(SitePublicEnum.OptionKey.购物是否使用会员积分);
            #region 获取一些选项

            float integralToMoney = _Convert.StrToFloat(Option.GetInt(SitePublicEnum.OptionKey.积分可抵现金比例).ToString(), 0f);
            bool isShowInvoice = Option.GetBoolean(SitePublicEnum.OptionKey.购物车是否显示发票);
            bool isShowDeliveryTime = Option.GetBoolean(SitePublicEnum.OptionKey.购物车是否显示配送时间);
            bool isShowUseCoupon = Option.GetBoolean(SitePublicEnum.OptionKey.购物车是否否显示优惠券);
            bool isShowUseGiftCoupon = Option.GetBoolean(SitePublicEnum.OptionKey.购物车是否否显示礼品卡);
            bool isProduceIntegral = Option.GetBoolean(SitePublicEnum.OptionKey.购物是否获取积分);
            float integralToMoney1 = _Convert.StrToFloat(Option.GetInt(SitePublicEnum.OptionKey.积分转换比例).ToString(), 0f);//积分转换成现金
            bool isLimitCashOnDelivery = Option.GetBoolean(SitePublicEnum.OptionKey.是否开启货到付款最高限额);
            double onlineMoneyLimit = _Convert.StrToDouble(Option.GetInt(SitePublicEnum.OptionKey.货到付款最高限额).ToString(), 0d);
            bool checkStock = Option.GetBoolean(SitePublicEnum.OptionKey.是否开启库存管理);
            int freeDeliveryMoney = Option.GetInt(SitePublicEnum.OptionKey.免保价配送快递费门槛金额);
            #endregion

            // Only "-1" selects every line. Any other value is treated as a list of top-level ids,
            // and an empty string matches nothing, which leads to the empty-cart error below.
            List<ShoppingCartDetail> lscart = this.ChildrensByObject(string.Empty, out erMsg);
            string ls = string.Empty;
            if (ids != "-1")
            {
                ids = "," + ids + ",";
                List<ShoppingCartDetail> lscart1 = new List<ShoppingCartDetail>();
                for (int i = 0; i < lscart.Count; i++)
                {
                    // Selected lines must be top-level. For a package master, its accessory rows
                    // are pulled in by the same ParentId/PackageId/PackageProIds match used by
                    // Remove.
                    if (ids.IndexOf("," + lscart[i].ID + ",") >= 0 && lscart[i].ParentId <= 0)
                    {
                        ls += lscart[i].ID + ",";
                        lscart1.Add(lscart[i]);
                        if (lscart[i].PackageId > 0)
                        {
                            for (int j = 0; j < lscart.Count; j++)
                            {
                                if (lscart[j].ParentId == lscart[i].ProductId && lscart[j].PackageId == lscart[i].PackageId && lscart[j].PackageProIds == lscart[i].PackageProIds)
                                {
                                    lscart1.Add(lscart[j]);
                                }
                            }
                        }
                    }
                }
                lscart = lscart1;
                lscart1 = null;
                // ids now lists only the accepted top-level ids, with a trailing comma, for
                // example "10,12,". That list is what Remove receives at the end.
                ids = ls;
            }


            if (lscart.Count == 0)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.购物车ID为空);
                return null;
            }
            OrderDetail anomdetail = null;
            ProductPackage pp = null;


            #region 订单详情处理
            double orig = 0, money = 0, discount1 = 1, priceVip = 0;
            for (int i = 0; i < lscart.Count; i++)
            {
                // With stock management on, any line above stock aborts the whole order before
                // anything is saved.
                if (checkStock && lscart[i].Quantity > lscart[i].Product.Quantity)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.库存不足);
                    return null;
                }
                orig = 0; priceVip = 0; money = 0; discount1 = 1;
                // Accessory rows are priced from the package record, as in ToJSONString. Top-level
                // rows use the user price function's return value as PriceVip.
                if (lscart[i].ParentId > 0)
                {
                    pp = ProductPackage.Create(lscart[i].PackageId, lscart[i].ProductId);
                    if (pp.ID > 0)
                    {
                        priceVip = pp.DiscountPrice;
                        orig = pp.OrigPrice;
                        discount1 = pp.Discount;
                    }
                    pp = null;
                }
                else
                {
                    priceVip = lscart[i].Product.GetGeneralPriceByUser(m_User, lscart[i].Quantity, out orig, out discount1, out money, out erMsg);
                }
                anomdetail = OrderDetail.Create();
                anomdetail.ProductId = lscart[i].ProductId;
                anomdetail.ProductName = lscart[i].Product.AliaName;
                anomdetail.ProductPic = lscart[i].Product.SmallImageUrl;
                anomdetail.ProductCode = lscart[i].Product.ProductCode;
                anomdetail.PriceOrig = orig;
                anomdetail.PriceVip = priceVip;
                anomdetail.PrepaidAmount = lscart[i].PrepaidAmount;
                anomdetail.Quantity = lscart[i].Quantity;
                anomdetail.Weight = lscart[i].Product.Weight;
                // Totals are built from the unit price times quantity. For example, a price of 20
                // and a quantity of 3 add 60 to ActualPrice and TotalMoney, and weight × 3 to
                // TotalWeight.
                anomdetail.ActualPrice = lscart[i].Quantity * priceVip;
                anomdetail.Integral = lscart[i].Product.Integral;
                anomdetail.Discount = discount1;
                anomdetail.CustomizedDesc = lscart[i].CustomizedDesc;
                anomdetail.DepartmentTypeId = lscart[i].DepartmentTypeId;
                anomdetail.Params = lscart[i].Params;
                anomdetail.Description = lscart[i].Description;
                anomdetail.ParentId = lscart[i].ParentId;
                anomdetail.PackageId = lscart[i].PackageId;
                anomdetail.PackageProIds = lscart[i].PackageProIds;
                lsod.Add(anomdetail); anomdetail = null;

                anom.TotalWeight += lscart[i].Product.Weight * lscart[i].Quantity;
                anom.TotalMoney += priceVip * lscart[i].Quantity;
                anom.TotalPrepaidAmount += lscart[i].PrepaidAmount * lscart[i].Quantity;
                anom.ProductNames += string.IsNullOrEmpty(anom.ProductNames) ? lscart[i].Product.AliaName : "," + lscart[i].Product.AliaName;
            }
            lscart = null;
            #endregion

            #region 发票处理
            // Invoice data is read only when the invoice option is on. A company invoice requires
            // a title, and a VAT invoice requires a TaxInvoice record found for this user and id.
            if (isShowInvoice)
            {
                if (invoiceType == (int)SitePublicEnum.InvoicesType.公司)
                {
                    if (string.IsNullOrEmpty(invoiceTitle))
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.抬头发票为空);
                        return null;
                    }
                    anom.InvoiceTitle = invoiceTitle;
                }
                else if (invoiceType == (int)SitePublicEnum.InvoicesType.增值税发票)
                {
                    TaxInvoice tax = TaxInvoice.Create(m_User, taxInvoiceId);
                    if (tax.ID < 1)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.没有有效的发票);
                        return null;
                    }
                    anom.TaxInvoiceId = tax.ID;
                    tax = null;
                }
                anom.IsInvoice = (SitePublicEnum.InvoicesType)invoiceType;
            }
            #endregion
            #region 优惠券处理
            // Each coupon id must load, may appear only once, and must pass CheckIsValid against
            // the built order lines. The amount it returns is added to CouponToMoney, which is
            // subtracted from the total later.
            if (isShowUseCoupon && couponIds.Length > 0)
            {
                string[] lsId = couponIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Coupon con = null;
                double money1 = 0;
                for (int i = 0; i < lsId.Length; i++)
                {
                    con = Coupon.Create(_Convert.StrToLong(lsId[i], -1));
                    if (con.ID < 1)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.无效的优惠券);
                        return null;
                    }
                    if (lscon.Exists(c => c.ID == con.ID))
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.无效的优惠券);
                        return null;
                    }
                    if (!con.CheckIsValid(lsod, SitePublicEnum.CouponType.优惠券, -1, out money1, out erMsg))
                    { return null; }
                   
                    anom.CouponToMoney += money1;
                    lscon.Add(con); con = null;
                }
                anom.CouponIDs = string.Join(",", lsId);
                lsId = null;
            }
            // Gift card entries take the form "<couponId>-<number>", and the second part is passed
            // to CheckIsValid. Unlike coupons, the amount is subtracted from TotalMoney directly
            // here.
            if (isShowUseGiftCoupon && giftCouponIds.Length > 0)
            {
                string[] lsId = giftCouponIds.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Coupon con = null;
                string[] ls1;
                for (int i = 0; i < lsId.Length; i++)
                {
                    ls1 = lsId[i].Split(new char[] { '-' });
                    if (ls1.Length < 2)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.无效礼品卡);
                        return null;
                    }
                    con = Coupon.Create(_Convert.StrToLong(ls1[0], -1));
                    double money1 = 0;
                    if (con.ID < 1)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.无效的优惠券);
                        return null;
                    }
                    if (!con.CheckIsValid(lsod, SitePublicEnum.CouponType.礼品卡, _Convert.StrToLong(ls1[1], -1), out money1, out erMsg)) { return null; }
                    lsGiftCon.Add(con);
                    anom.TotalMoney -= money1;
                    con = null;
                }
                if (lsId.Length > 0)
                {
                    anom.GiftCouponIDs = string.Join(",", lsId);
                    lsId = null;
                }
            }
            #endregion
            #region 积分
            // Points spending is checked against the user's balance and against a cap worked out
            // from the lines.
            if (isUseIntegral && userIntegral > 0)
            {
                if (userIntegral > m_User.Integral)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.积分不足);
                    return null;
                }
                // Cash value = points × ratio / 100. For example, 500 points at ratio 1 give 5.0.
                double useintegralmoney = userIntegral * integralToMoney / 100f;
                double productMaxIntegralToMoney = 0;
                for (int i = 0; i < lsod.Count; i++)
                {
                    // The cap is the sum of each line's percentage limit times its ActualPrice,
                    // divided by 100. For example, a limit of 10 on a line of 60 allows 6, so the
                    // 5.0 above passes.
                    productMaxIntegralToMoney += ((lsod[i].Product.MaxIntegralToMoney > 0 ? lsod[i].Product.MaxIntegralToMoney : lsod[i].Product.Type.MaxIntegralToMoney) * lsod[i].ActualPrice) / 100;
                }
                if (useintegralmoney > productMaxIntegralToMoney)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.积分金额超限);
                    return null;
                }
                anom.UsedIntegral = userIntegral;
                anom.IntegralToMoney = useintegralmoney;
            }
            #endregion
            // totalPrice is the goods total after gift cards, points and coupons, and before
            // freight. The free-delivery threshold, the cash-on-delivery limit and earned points
            // all use it.
            double totalPrice = anom.TotalMoney - anom.IntegralToMoney - anom.CouponToMoney;

            //获得送货方式
            UserDeliveryAddress deli = UserDeliveryAddress.Create(deliveryId);
            // The delivery address must exist and belong to this user. The street text is taken
            // from completeAddress, while the other contact and region fields come from the stored
            // address.
            if (deli.ID < 1 || deli.UserId != m_User.ID)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.配送地区有误);
                return null;
            }
            anom.DeliveryAddressId = deliveryId;
            anom.Mobile = deli.Mobile;
            anom.CountryId = deli.CountryId;
            anom.ProvinceId = deli.ProvinceId;
            anom.CityId = deli.CityId;
            anom.AreaId = deli.AreaId;
            anom.Address = completeAddress;
            anom.Telephone = deli.Telephone;
            anom.PostCode = deli.PostCode;
            anom.Receiver = deli.Contacter;
            anom.Email = deli.Email;
            CarriageCompany com = CarriageCompany.Create(companyId);
            bool isOk = false;
            double carriageCost = 0;
            // When this option is on, a carrier without a valid id is refused. When it is off, the
            // order goes on with whatever the carrier record holds.
            if (Option.GetBoolean(SitePublicEnum.OptionKey.是否需要选择配送时间) && com.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.没有有效的快递方式);
                return null;
            }
            anom.CarriageWayId = com.CarriageWayId;
            anom.CarriageCompanyId = companyId;
            // GetFreight gives the cost for the address region and total weight. It also reports
            // through isOk whether cash on delivery is available there. A negative cost means
            // failure, with erMsg set by GetFreight.
            carriageCost = com.GetFreight(anom.CountryId, anom.ProvinceId, anom.CityId, anom.AreaId, anom.TotalWeight, out isOk, out erMsg);
            if (carriageCost < 0) { return null; }
            // Freight is waived once the discounted total reaches the threshold. For example, a
            // threshold of 99 and a total of 120 give a freight of 0.
            if (freeDeliveryMoney > 0 && totalPrice >= freeDeliveryMoney)
            {
                //免保价运费
                carriageCost = 0;
            }
            anom.CarriageCost = carriageCost;
            if (payWay == (int)SitePublicEnum.OrderPayType.货到付款)
            {
                if (!isOk)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.所选地区没有货到付款方式);
                    return null;
                }
                // Cash on delivery needs the region to support it and, when the limit option is
                // on, a totalPrice that does not exceed the configured maximum.
                if (isLimitCashOnDelivery && onlineMoneyLimit < totalPrice)
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.超出门户设置的货到付款最高额);
                    return null;
                }
            }
            deli = null; com = null;
            anom.ActualTotalMoney = totalPrice + carriageCost;


            #region 支付方式
            if (payWay < 1 || payWay > 7)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.不支持的支付方式);
                return null;
            }
            //支付方式
            anom.PayType = (SitePublicEnum.OrderPayType)payWay;

        

            // Balance payments (payWay 1, or payWay 4 with the balance flag set) first need the
            // pay password. Its MD5 with SitePublicKey appended is compared, ignoring case, with
            // the stored value.
            if (payWay == 1 || (payWay == 4 && isUseBanlance != false))
            {//如果是账户支付或银联在线支付+账户余额,还需要验证支付密码是否正确
                if (!m_User.PayPassword.Equals(Encrypt.MD5(payPwd + SitePublicFunction.PublicKey, "utf-8"), StringComparison.InvariantCultureIgnoreCase))
                {
                    erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.支付密码错误);
                    return null;
                }
                if (payWay == 1)
                {
                    // payWay 1 pays the whole amount from balance and is refused when the balance
                    // is short.
                    if (anom.ActualTotalMoney > m_User.Balance)
                    {
                        erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.余额不足);
                        return null;
                    }
                    anom.UseBanlance = anom.ActualTotalMoney;
                }
                else
                {
                    // Mixed payment uses as much balance as there is. For example, a total of 150
                    // and a balance of 100 give UseBanlance 100 and UseOnlineMoney 50.
                    if (anom.ActualTotalMoney <= m_User.Balance)
                    {
                        anom.UseBanlance = anom.ActualTotalMoney;
                    }
                    else
                    {
                        anom.UseBanlance = m_User.Balance;
                    }
                    anom.UseOnlineMoney = anom.ActualTotalMoney - anom.UseBanlance;
                }
            }
            else if (payWay == (int)SitePublicEnum.OrderPayType.银联在线)
            {
                anom.UseOnlineMoney = anom.ActualTotalMoney;
            }
            #endregion

            if (isShowDeliveryTime)
            {
                anom.DeliveryTime = deliveryTime;
            }
            anom.Description = remark;
            //其它信息处理
            anom.UserId = m_User.ID;
            anom.OrderType = SitePublicEnum.OrderType.普通;
            anom.Status = 1;
            anom.DateTime = DateTime.Now;
            anom.DeviceType = (SitePublicEnum.DeviceDataType)deviceType;
            if (isProduceIntegral)
            {
                // Points earned = totalPrice / conversion ratio, truncated. For example, 250 / 10
                // gives 25.
                anom.ProduceIntegral = (int)(totalPrice / integralToMoney1);
            }
            // The "FFFFF" specifier drops trailing zero fractions, so order numbers from this
            // format can differ in length.
            anom.OrderNo = DateTime.Now.ToString("yyyyMMddHHmmssFFFFF");
            #region 数据保存 入库
            // The saves below run through the user's factory rather than the cart's. Each failure
            // closes it with true and returns null, and the success path closes it with false
            // after the points changes.
            if (!this.m_User.OpenFactory(true))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return null;
            }
            anom = this.m_User.Order.Add(anom, out erMsg);
            if (anom == null || anom.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.生成订单失败);
                this.m_User.CloseFactory(true);
                return null;
            }


            // Each saved line is tied to the new order id, and a line that fails to save aborts
            // the rest.
            for (int i = 0; i < lsod.Count; i++)
            {
                lsod[i].OrderId = anom.ID;
                anomdetail = anom.OrderDetail.Add(lsod[i], out erMsg);
                if (anomdetail.ID < 1)
                {
                    this.m_User.CloseFactory(true);
                    return null;
                }
            }
            lsod = null;
            for (int i = 0; i < lscon.Count; i++)
            {
                // Coupons and gift cards are marked as used only after the order and its lines
                // have been saved.
                lscon[i].Status = SitePublicEnum.CouponStatus.已使用;
                if (!lscon[i].Update(out erMsg))
                {
                    this.m_User.CloseFactory(true);
                    return null;
                }
            }
            lscon = null;

            for (int i = 0; i < lsGiftCon.Count; i++)
            {
                lsGiftCon[i].Status = SitePublicEnum.CouponStatus.已使用;
                if (!lsGiftCon[i].Update(out erMsg))
                {
                    this.m_User.CloseFactory(true);
                    return null;
                }
            }
            lsGiftCon = null;

            //更改会员积分 减去会员积分        
            if (anom.UsedIntegral > 0 && !this.m_User.ChangeIntegral(-anom.UsedIntegral, anom, SitePublicEnum.OperType.购物消费, "订单会员积分抵消金额", out erMsg))
            {
                this.m_User.CloseFactory(true);
                return null;
            }

            // Points spent are taken off first, then points earned are added. Both are recorded
            // against the new order.
            if (anom.ProduceIntegral > 0 && !this.m_User.ChangeIntegral(anom.ProduceIntegral, anom, SitePublicEnum.OperType.购物消费, "订单消费获取积分", out erMsg))
            {
                this.m_User.CloseFactory(true);
                return null;
            }

            m_User.CloseFactory(false);
            #endregion
            //根据订单状态发送相关的消息(短信/邮件)
            anom.SendOrderStatusMsg((int)SitePublicEnum.OrderStatus.待付款状态, out erMsg);

            #region  赠送优惠券
            // Everything from here on runs after the factory was closed on the saved order.
            // Message sending and coupon donation report only through erMsg.
            CouponCollection cc = CouponCollection.Create(SitePublicEnum.CouponType.优惠券);
            cc.DonateByOrder(m_User,anom, out erMsg);
            #endregion
            #region 支付处理

            if (payWay == 1 || (payWay == 4 && isUseBanlance != false))//账户支付
            {
                // A balance payment that fails is only logged, and the order is still returned
                // unpaid.
                if (!anom.Pay(out erMsg))
                { SitePublicFunction.RecordMsg("订单支付失败：" + erMsg); }
            }
            else if (payWay == 3)//货到付款
            {
                // For cash on delivery, the order moves straight to the awaiting-shipment state.
                // If that state change fails, null is returned although the order is already
                // saved.
                if (!anom.ChangeState((int)SitePublicEnum.OrderStatus.等待发货状态, out erMsg))
                { return null; }
                //根据订单状态发送相关的消息(短信/邮件)
                anom.SendOrderStatusMsg((int)SitePublicEnum.OrderStatus.等待发货状态, out erMsg);
            }
            #endregion


            #region  移除选中项
            // The ordered lines are removed using the id list built above. A failure is logged and
            // does not affect the returned order.
            if (!Remove(ids, out erMsg))
            {
                SitePublicFunction.RecordMsg("删除购物详情失败：" + erMsg);
            }
            #endregion
            return anom;
        }

        /// <summary>
        /// 获取符合条件购物项个数
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int Count(string condition, out string erMsg)
        {
            // Returns the number of detail rows matching a raw SQL condition, or the whole table
            // when the condition is empty. It returns -1 when the factory cannot be opened, on an
            // exception, or when the query returns null.
            erMsg = string.Empty;
            if (!this.OpenFactory(false))
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.服务器遇到未知错误);
                return -1;
            }
            string strsql = "select count(1) from F8_ShoppingCartDetail";
            object value = null;
            if (!string.IsNullOrEmpty(condition))
            {
                strsql = strsql + " where " + condition;
            }
            try
            {
                value = this.Factory.ExecuteScalar(SitePublicFunction.ConvertSqlForDbs(strsql));
            }
            catch (Exception ex)
            {
                this.CloseFactory(true);
                erMsg = ex.Message;
                SitePublicFunction.RecordError(ex);
                return -1;
            }
            this.CloseFactory(false);
            if (value == null)
            {
                return -1;
            }
            return _Convert.StrToInt(value.ToString(), -1);
        }
        /// <summary>
        /// 添加验证规则
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyAdd(out string erMsg)
        {
            // No rules apply to adding a cart, so this always succeeds.
            erMsg = string.Empty;

            return true;
        }

        /// <summary>
        /// 更新验证规则
        /// </summary>
        /// <param name="erMsg"></param>
        /// <returns></returns>
        public override bool VerifyUpdate(out string erMsg)
        {
            erMsg = string.Empty;
            // Updating requires a cart id of at least 1, and Update calls this first.
            if (this.ID < 1)
            {
                erMsg = SitePublicFunction.BuildReturnMsg(SitePublicEnum.ReturnMsgType.购物车ID为空);
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// 清除购物车垃圾数据:30天前的非登录匿名购物车
        /// </summary>
        /// <returns></returns>
        public static bool ClearGarbageData()
        {
            // A static method that uses its own database factory, independent of any cart
            // instance.
            DBFactory factory = DBFactory.Create(false);
            try
            {
                // Detail rows are deleted for used carts whose UserId is null and whose time is
                // more than 30 days old.
                factory.Factory.Delete("F8_ShoppingCartDetail", "ShoppingCartId in (select Id from F8_ShoppingCart where IsUsed=1 and UserId is null and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-30)) + "')");
                // Old anonymous carts (UserId null or 0) are released by setting IsUsed to false,
                // which puts them back into the pool that Init claims from.
                factory.Factory.Update("F8_ShoppingCart",new Factory.FieldCollect("IsUsed"),new Factory.FieldValueCollect(false)
                    ,"IsUsed=1 and (UserId is null or UserId=0) and [DateTime]<'" + SitePublicFunction.FormatDateTimeToString(DateTime.Now.AddDays(-30)) + "'");
            }
            catch (Exception ex)
            {
                factory.CloseFactory(true);
                SitePublicFunction.RecordError(ex);
                return false;
            }
            factory.CloseFactory(false);
            return true;
        }
    }
}
