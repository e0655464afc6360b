/*
 * Edits a product's sale-property combinations. On load it renders one row of checkboxes for each
 * sale property of the product's type and ticks the keys the product already stores; on save it
 * reconciles XML posted through hidData with the stored ProductSaleProperty records. Save must run
 * before AfterSave, because Save parses hidData into _SaveData and AfterSave reads that table and
 * then disposes it. AfterSave walks the rows in PropertyIds order and sends each one to
 * AddProperty or EditProperty, which share firstId, newTopPropertyId and preTopProperty across
 * rows. Each combination is backed by the main product row, by an existing row rewritten by
 * CopyTo, or by a new row from CopyToNewLine, and stored records left unmarked are deleted
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using System.Data;
using Shove;
using SolteVex.Site.Business;
using SolteVex.Site.Log;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Cache;
using SolteVex.Site.Business.Navigate.Base;

public partial class Controls_EIMS_AttributeEdit : UserControl, IUserControl
{
    /// <summary>
    /// Runs InitData on every request, postbacks included, so the checkbox markup is rebuilt each
    /// time while hidData keeps its posted value.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        InitData();
    }

    /// <summary>
    /// Reads typeId, dataType and id from the request, picks the sale properties to show and writes
    /// one div per property into liName. Exceptions inside the markup loop are only logged through
    /// RecordMsg.
    /// </summary>
    protected void InitData()
    {
        // -1 is passed with both ids; the masterId != -1 checks below use -1 to mean there is no
        // existing product.
        int typeId = Shove._Convert.StrToInt(Request["typeId"], -1);
        int _dataMode = Shove._Convert.StrToInt(Request["dataType"], 1);
        long masterId = Shove._Convert.StrToLong(Request["id"], -1);
        string strName = string.Empty;
        string erMsg = string.Empty;

        // A product that loads with ID > 0 supplies its own type's sale properties; otherwise the
        // type from typeId is used, as for a product being created.
        SolteVex.Site.Service.Product tempProduct = SolteVex.Site.Service.Product.Create(masterId);
        List<SolteVex.Site.Service.ProductPropertyKey> propertys = tempProduct.ID > 0 ? tempProduct.Type.SalePropertys : SolteVex.Site.Service.ProductType.Create(typeId).SalePropertys;
        // With no sale properties the method returns before either panel is hidden and before
        // liName is filled.
        if (propertys.Count == 0)
        {
            return;
        }

        #region 生成属性选择
        // Only one of the two layouts stays visible: an IsEBusiness value of 1 hides
        // oldElectricity, and any other value hides enterElectricity.
        if (SitePublicValue.SiteInfo.IsEBusiness == 1)
        {
            oldElectricity.Visible = false;
        }
        else
        {
            enterElectricity.Visible = false;
        }

        // These stored records for the master decide which checkboxes start out ticked.
        List<SolteVex.Site.Service.ProductSaleProperty> currentPropertys = SolteVex.Site.Service.ProductSaleProperty.CreateByMasterID(tempProduct.MasterId);

        try
        {
            if (masterId != -1 && !IsPostBack)
            {
                // On first load the stored combinations are serialised into hidData for the client
                // script. A postback or a new product (id -1) leaves hidData as posted.
                hidData.Value = SolteVex.Site.Service.ProductSaleProperty.GetPropertyToXML(tempProduct.MasterId);
            }
            // Each property becomes a div holding its label and one checkbox per child key; two
            // properties with three and two keys give two divs with three and two inputs.
            for (int i = 0; i < propertys.Count; i++)
            {
                // index restarts at -1 for each property and rises after each key, so keys A, B
                // and C carry index -1, 0 and 1.
                int index = -1;

                strName += "<div><span>" + propertys[i].Name + "：</span>";
             
                // Index 1 fills the second label pair, and every other index writes the first
                // pair, so with more than two properties the first pair ends up holding the last
                // name written to it.
                if (i == 1)
                {
                    spAttribute_2.InnerHtml = propertys[i].Name;
                    oldElectAttribute_2.InnerHtml = propertys[i].Name;
                }
                else
                {
                    spAttribute_1.InnerHtml = propertys[i].Name;
                    oldElectAttribute_1.InnerHtml = propertys[i].Name;
                }
                List<SolteVex.Site.Service.ProductPropertyKey> tempKeys = propertys[i].Childrens;
                foreach (SolteVex.Site.Service.ProductPropertyKey tempKey in tempKeys)
                {
                    SolteVex.Site.Service.ProductSaleProperty foundPSP = null;
                    // For a new product (masterId -1) no lookup is made, so every box renders
                    // unticked.
                    if (masterId != -1)
                    {
                        foundPSP = currentPropertys.Find(item => item.PropertyId == tempKey.ID);
                    }
                    // A box is ticked only when a stored record has PropertyId equal to the key id
                    // and an ID of at least 1.
                    if (foundPSP == null || foundPSP.ID < 1)
                    {
                        // The pId, tId, tName and index attributes put the master id, key id, key
                        // name and position on the input that calls Attribute.OperateCheckshow.
                        strName += "<input pId='" + masterId + "' tId='" + tempKey.ID + "' tName='" + tempKey.Name + "' index='" + index + "' onClick='Attribute.OperateCheckshow(this)' type=\"checkbox\" /><span>" + tempKey.Name + "</span>";
                    }
                    else
                    {
                        strName += "<input pId='" + masterId + "' tId='" + tempKey.ID + "' tName='" + tempKey.Name + "' index='" + index + "' checked='checked' onClick='Attribute.OperateCheckshow(this)' type=\"checkbox\" /><span>" + tempKey.Name + "</span>";
                    }
                    index++;
                }
                strName += "</div>";
            }
           
            liName.InnerHtml = strName;
            // Copies the site's IsEBusiness flag onto liName so client-side code can read it next
            // to the checkboxes.
            liName.Attributes.Add("IsEBusiness", SitePublicValue.SiteInfo.IsEBusiness.ToString());
        }
        catch (Exception ex)
        {
            // An exception in the loop is only logged; if it happens before the assignment, liName
            // keeps its previous content.
            SitePublicFunction.RecordMsg(ex.ToString());
        }


        #endregion
    }

    #region IUserControl 成员
    /// <summary>
    /// BindField and BindValue store and return whatever they are given, with no checks.
    /// </summary>
    private string[] _BindField;
    public string[] BindField
    {
        get { return _BindField; }
        set { _BindField = value; }
    }

    private string[] _BindValue;
    public string[] BindValue
    {
        get
        {
            return _BindValue;
        }
        set
        {
            _BindValue = value;
        }
    }

    /// <summary>
    /// InitValue accepts a value and discards it; this control takes its starting state from the
    /// request in InitData.
    /// </summary>
    public string InitValue
    {
        set
        {
        }
    }

    /// <summary>
    /// Enabled defaults to true and is stored without changing anything this control renders.
    /// </summary>
    private bool _Enabled = true;
    public bool Enabled
    {
        get { return _Enabled; }
        set
        {
            _Enabled = value;
        }
    }

    private int _ControlIndex = 1;
    public int ControlIndex
    {
        get { return _ControlIndex; }
        set { _ControlIndex = value; }
    }

    /// <summary>
    /// MaxLength always reports -1 and ignores assignments; SaveFolder likewise always reports an
    /// empty string.
    /// </summary>
    public int MaxLength
    {
        get
        {
            return -1;
        }
        set
        {
        }
    }

    public string SaveFolder
    {
        get
        {
            return String.Empty;
        }
        set
        {
        }
    }

    /// <summary>
    /// Save fills this table, AfterSave reads it and disposes it in its finally block, and it stays
    /// null when Save finds nothing to store.
    /// </summary>
    private DataTable _SaveData;

    #endregion

    #region 保存数据

    /// <summary>
    /// Only parses; the database writes happen in AfterSave. The XML rows are read later for
    /// PropertyIds, Quantity, MarketPrice, MemberPrice, SwapIntegral, ProductCode, RelatedImages
    /// and PropertyImage.
    /// </summary>
    public bool Save()
    {
        // An empty field or an empty Data element counts as nothing to save and succeeds without
        // setting _SaveData, so on a fresh control AfterSave returns at once.
        if (string.IsNullOrEmpty(hidData.Value) || hidData.Value == "<Data></Data>")
        {
            return true;
        }
        _SaveData = _Convert.XMLToDataTable(hidData.Value);
        // A null table is treated as unusable input: the page shows an alert and Save fails.
        if (_SaveData == null)
        {
            SitePublicFunction.Alert(Page, "无效的参数");
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reconciles the parsed rows with the stored records of the product loaded from lineId. It
    /// returns false with erMsg set on any failure and clears hidData only on success.
    /// </summary>
    public bool AfterSave(int nId, int dataType, SitePublicEnum.TableType type, long lineId, out string erMsg)
    {
        erMsg = string.Empty;
        if (_SaveData == null)
        {
            //在不允许保存数据的情况下
            return true;
        }

        SolteVex.Site.Service.Product product = SolteVex.Site.Service.Product.Create(lineId);
        // When the product's type has an empty SalePropertyIDS there is nothing to reconcile, so
        // the rows are ignored and the call succeeds before any factory is opened.
        if (string.IsNullOrEmpty(product.Type.SalePropertyIDS))
        {
            //无销售属性
            return true;
        }
        // Sorting by PropertyIds keeps rows with the same first id together, so 7,21 / 9,20 / 7,20
        // becomes 7,20 / 7,21 / 9,20. preTopProperty remembers only the previous row's first id,
        // so a parent record is shared only by consecutive rows.
        _SaveData.DefaultView.Sort = "PropertyIds";
        _SaveData = _SaveData.DefaultView.ToTable();
        
        //记录商品属性
        long firstId = -1;  //属性商品中的当前第一行商品的行号
        // newPId is passed to AddProperty as firstId: while it is below 1 the next addition reuses
        // the main product row, and after that each addition gets a new row.
        long newPId = -1;
        // These two carry the current parent record's ID and its first property id from row to
        // row, through the ref parameters of AddProperty and EditProperty.
        long newTopPropertyId = -1;
        string preTopProperty = string.Empty;
        List<SolteVex.Site.Service.ProductSaleProperty> tempPropertys = null;
        SolteVex.Site.Service.ProductPropertyKey tempKey1 = null;
        SolteVex.Site.Service.ProductPropertyKey tempKey2 = null;
        DataTable dtProduct = null;
        DataTable dtExtends = null;

        // Every failure path from here calls CloseFactory(true), and the single success path calls
        // CloseFactory(false); CopyTo and CopyToNewLine open factories of their own.
        DBFactory factory = DBFactory.Create(true);
        try
        {
            long masterID = product.MasterId;

            // An ID below 1 means lineId named no product that could be loaded.
            if (product.ID < 1)
            {
                factory.CloseFactory(true);
                erMsg = "无效的商品数据";
                return false;
            }
            tempPropertys = SolteVex.Site.Service.ProductSaleProperty.CreateByMasterID(product.MasterId);
            // Both tables are loaded once and passed to every copy: the product row supplies the
            // columns and their default values, and the extends rows are those whose MasterId
            // equals the product's ID.
            dtProduct = factory.Factory.Open(product.TableName, null, "Id=" + product.ID, string.Empty, 0, 0);
            dtExtends = factory.Factory.Open("T_ProductExtends", null, "MasterId=" + product.ID, string.Empty, 0, 0);
            if (dtProduct == null || dtProduct.Rows.Count == 0 || dtExtends == null || dtExtends.Rows.Count == 0)
            {
                factory.CloseFactory(true);
                erMsg = "保存销售属性查询失败"; ;
                return false;
            }
            // If a stored record is already backed by the main product, newPId becomes product.ID,
            // so additions do not overwrite the main row and each one gets a new row from
            // CopyToNewLine.
            foreach (SolteVex.Site.Service.ProductSaleProperty tempPro in tempPropertys)
            {
                if (tempPro.ProductId == product.ID)
                {
                    newPId = product.ID;
                    break;
                }
            }
            // Each parsed row is one combination of one or two key ids.
            foreach (DataRow newData in _SaveData.Rows)
            {
                int quantity = _Convert.StrToInt(newData["Quantity"].ToString(), 0);
                // Empty entries are dropped, so "12," yields one id; a row with no ids fails the
                // whole save.
                string[] properyids = newData["PropertyIds"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (properyids.Length == 0)
                {
                    factory.CloseFactory(true);
                    erMsg = "请输入有效的属性";
                    return false;
                }
                string[] propertyNames = new string[properyids.Length];

                // Only the first two ids are resolved into keys. tempKey2 keeps the previous row's
                // key when this row has a single id, but the callees read key2 only for two-id
                // rows.
                tempKey1 = SolteVex.Site.Service.ProductPropertyKey.Create(_Convert.StrToLong(properyids[0], -1));
                propertyNames[0] = tempKey1.Name;

                if (properyids.Length > 1)
                {
                    tempKey2 = SolteVex.Site.Service.ProductPropertyKey.Create(_Convert.StrToLong(properyids[1], -1));
                    propertyNames[1] = tempKey2.Name;
                }

                //出现的第一种情况：当前商品无属性
                SolteVex.Site.Service.ProductSaleProperty tempFoundPSP = tempPropertys.Find(item => item.PropertyId == tempKey1.ID && item.ParentId < 1);
                // A first id with no stored top-level record (ParentId below 1) takes the add
                // path; otherwise the combination is edited in place.
                if (tempPropertys == null || tempPropertys.Count == 0 || tempFoundPSP == null)
                {
                    #region 添加
                    // newPId takes the returned product id, so after the first addition every
                    // later one creates a new product row.
                    newPId = AddProperty(product, newPId, newData, properyids, propertyNames, tempKey1, tempKey2, dtProduct.Rows[0], dtExtends, ref newTopPropertyId, ref preTopProperty, out erMsg);
                    if (newPId < 1)
                    {
                        factory.CloseFactory(true);
                        return false;
                    }
                    // firstId keeps the product id returned by the first addition, which
                    // EditProperty compares against record ProductIds.
                    if (firstId == -1)
                    {
                        firstId = newPId;
                    }
                    #endregion
                    continue;
                }
                #region 更新
                // EditProperty marks the stored records it rewrites with "__update", and the
                // cleanup loop below relies on that flag.
                if (!EditProperty(product, ref firstId, tempPropertys, tempFoundPSP, newData, properyids, propertyNames, tempKey1, tempKey2, dtProduct.Rows[0], dtExtends, ref newTopPropertyId, ref preTopProperty, out erMsg))
                {
                    factory.CloseFactory(true);
                    return false;
                }
                #endregion
            }

            #region 清除资料
            //清除未使用的属性
            foreach (SolteVex.Site.Service.ProductSaleProperty tempPro in tempPropertys)
            {
                //属性未使用
                if (tempPro.GetPropertyToBool("__update")) continue;
                // Cleanup walks only the records loaded at the start, so records added by this
                // save are kept. An unmarked record that is backed by a product also loses that
                // product's T_Products row and its T_ProductExtends rows.
                if (tempPro.ProductId > 0)
                {
                    // When the record being removed backs the main product, the master's SPId is
                    // first moved to the product of the first marked record that has one; if there
                    // is none, SPId is left as it was.
                    if (product.ID == tempPro.ProductId)
                    {
                        SolteVex.Site.Service.ProductMaster tempMaster = SolteVex.Site.Service.ProductMaster.Create(product.MasterId);
                        foreach (SolteVex.Site.Service.ProductSaleProperty ppo in tempPropertys)
                        {
                            if (ppo.GetPropertyToBool("__update") && ppo.ProductId > 0)
                            {
                                tempMaster.SPId = ppo.ProductId;
                                if (!tempMaster.Update(out erMsg))
                                {
                                    factory.CloseFactory(true);
                                    return false;
                                }
                                break;
                            }
                        }
                    }

                    //清除属性商品的其它资料
                    factory.Factory.Delete("T_Products", "Id=" + tempPro.ProductId);
                    factory.Factory.Delete("T_ProductExtends", "MasterId=" + tempPro.ProductId);
                }
                // The record itself is removed whether or not it had a product, and a failed
                // removal stops the loop and fails the save.
                if (!tempPro.Remove(out erMsg))
                {
                    factory.CloseFactory(true);
                    return false;
                }

            }
            #endregion
        }
        catch (Exception ex)
        {
            // The catch closes the factory with true, logs the error and returns false, and the
            // finally block below still disposes the tables.
            factory.CloseFactory(true);
            erMsg = "保存销售属性失败," + ex.Message;
            RuntimeLog.Write.Error("保存销售属性失败", ex);
            return false;
        }
        finally
        {
            // The finally block also runs on the early returns inside the try, so the tables are
            // released on those paths as well.
            if (_SaveData != null)
            {
                _SaveData.Dispose();
            }
            if (dtProduct != null)
            {
                dtProduct.Dispose();
            }
            if (dtExtends != null)
            {
                dtExtends.Dispose();
            }

        }
        // Clearing hidData after success means a later Save on the same page finds nothing to
        // store unless the client fills it again, because InitData refills it only on a first
        // load.
        factory.CloseFactory(false);
        hidData.Value = string.Empty;

        return true;
    }


    /// <summary>
    /// 更新属性信息
    /// </summary>
    /// <param name="product"></param>
    /// <param name="firstId"></param>
    /// <param name="propertys"></param>
    /// <param name="tempFoundPSP"></param>
    /// <param name="newData"></param>
    /// <param name="properyids"></param>
    /// <param name="propertyNames"></param>
    /// <param name="key1"></param>
    /// <param name="key2"></param>
    /// <param name="productInfo"></param>
    /// <param name="extends"></param>
    /// <param name="newTopPropertyId"></param>
    /// <param name="preTopProperty"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    private bool EditProperty(SolteVex.Site.Service.Product product, ref long firstId, List<SolteVex.Site.Service.ProductSaleProperty> propertys, SolteVex.Site.Service.ProductSaleProperty tempFoundPSP, DataRow newData, string[] properyids, string[] propertyNames, SolteVex.Site.Service.ProductPropertyKey key1, SolteVex.Site.Service.ProductPropertyKey key2,
        DataRow productInfo, DataTable extends, ref long newTopPropertyId, ref string preTopProperty, out string erMsg)
    {
        // Handles a row whose first id already has a stored top-level record, tempFoundPSP. A
        // one-id row rewrites that record; a two-id row rewrites the parent once per first id and
        // then updates or adds the child for the second id.
        erMsg = string.Empty;
        SolteVex.Site.Service.ProductSaleProperty tempPSP = SolteVex.Site.Service.ProductSaleProperty.Create();
        long newProductId = -1;
        if (properyids.Length == 1)
        {
            // The main product is written directly only when firstId already equals the record's
            // positive ProductId; otherwise CopyTo rewrites the record's own product row from the
            // main row plus this row's values.
            if (firstId == tempFoundPSP.ProductId && tempFoundPSP.ProductId > 0)
            {
                newProductId = product.ID;
                firstId = product.ID;
                product.Name = product.ShortName;
                // AliaName becomes ShortName plus the key names, so ShortName "Tee" with key Red
                // gives "Tee Red", while Name is reset to ShortName.
                product.AliaName = product.ShortName + " " + string.Join(" ", propertyNames);
                product.MarketPrice = _Convert.StrToDouble(newData["MarketPrice"].ToString(), 0);
                product.Quantity = _Convert.StrToInt(newData["Quantity"].ToString(), 0);
                product.SwapIntegral = _Convert.StrToInt(newData["SwapIntegral"].ToString(), 0);
                product.ProductCode = newData["ProductCode"].ToString();
                product.MemberPrice = _Convert.StrToDouble(newData["MemberPrice"].ToString(), 0);
                product.RelatedImages = newData["RelatedImages"].ToString();
                if (!product.Update(out erMsg))
                {
                    return false;
                }
            }
            else
            {
                newProductId = tempFoundPSP.ProductId;
                // A failed CopyTo is reported with a fixed message; its exception goes only to the
                // runtime log.
                if (!CopyTo(product, SolteVex.Site.Service.Product.Create(newProductId), newData, string.Join(" ", propertyNames),
                    productInfo, extends))
                {
                    erMsg = "更新商品属性失败";
                    return false;
                }
            }

            // The record is rewritten as top-level (ParentId -1) from key1 and key1's parent, with
            // an empty PropertyImage, and then marked "__update" so cleanup keeps it.
            tempFoundPSP.MasterId = product.MasterId;
            tempFoundPSP.PropertyId = key1.ID;
            tempFoundPSP.ParentPropertyId = key1.ParentId;
            tempFoundPSP.ParentId = -1;
            tempFoundPSP.Name = key1.Name;
            tempFoundPSP.PropertyLabel = key1.Parent.Name;
            tempFoundPSP.PropertyImage = string.Empty;
            tempFoundPSP.ProductId = newProductId;
            if (!tempFoundPSP.Update(out erMsg))
            {
                erMsg = "添加商品属性时失败," + erMsg;
                return false;
            }
            tempFoundPSP.SetProperty("__update", true);
        }
        else
        {
            // newTopPropertyId first takes the found record's ID, so a later row with the same
            // first id attaches its child to this record even though the parent is not rewritten
            // again.
            newTopPropertyId = tempFoundPSP.ID;
            // The parent is rewritten only for the first row of each first id: it becomes a
            // top-level record with no product (ProductId -1) and takes the row's PropertyImage.
            if (preTopProperty != properyids[0])
            {
                tempPSP = SolteVex.Site.Service.ProductSaleProperty.Create(newTopPropertyId);
                tempPSP.MasterId = product.MasterId;
                tempPSP.PropertyId = key1.ID;
                tempPSP.ParentPropertyId = key1.ParentId;
                tempPSP.ParentId = -1;
                tempPSP.Name = key1.Name;
                tempPSP.PropertyLabel = key1.Parent.Name;
                tempPSP.PropertyImage = newData["PropertyImage"].ToString();
                tempPSP.ProductId = -1;
                if (!tempPSP.Update(out erMsg))
                {
                    erMsg = "更新商品属性时失败," + erMsg;
                    return false;
                }
                preTopProperty = properyids[0];
                tempFoundPSP.SetProperty("__update", true);
                newTopPropertyId = tempPSP.ID;
            }

            // A ref parameter cannot be captured by a lambda, so its value is copied into tempId
            // first.
            long tempId = newTopPropertyId;
            SolteVex.Site.Service.ProductSaleProperty tempSP = propertys.Find(item => item.PropertyId == key2.ID && item.ParentId == tempId);
            // An existing child for key2 under this parent is updated; otherwise a new child
            // record is added.
            if (tempSP != null)
            {
                // The first existing child met while firstId is below 1 takes over the main
                // product: its values go into product and firstId becomes product.ID, so later
                // children are written through CopyTo.
                if (firstId < 1 && product.ID > 0)
                {
                    newProductId = product.ID;
                    firstId = product.ID;
                    product.Name = product.ShortName;
                    product.AliaName = product.ShortName + " " + string.Join(" ", propertyNames);
                    product.MarketPrice = _Convert.StrToDouble(newData["MarketPrice"].ToString(), 0);
                    product.Quantity = _Convert.StrToInt(newData["Quantity"].ToString(), 0);
                    product.SwapIntegral = _Convert.StrToInt(newData["SwapIntegral"].ToString(), 0);
                    product.ProductCode = newData["ProductCode"].ToString();
                    product.MemberPrice = _Convert.StrToDouble(newData["MemberPrice"].ToString(), 0);
                    product.RelatedImages = newData["RelatedImages"].ToString();
                    if (!product.Update(out erMsg))
                    {
                        return false;
                    }
                }
                else
                {
                    newProductId = tempSP.ProductId;
                    if (!CopyTo(product, SolteVex.Site.Service.Product.Create(newProductId), newData, string.Join(" ", propertyNames),
                       productInfo, extends))
                    {
                        erMsg = "更新商品属性失败";
                        return false;
                    }
                }
                // The child keeps ParentId pointing at the parent record and ProductId pointing at
                // whichever product now carries this combination.
                tempSP.MasterId = product.MasterId;
                tempSP.PropertyId = key2.ID;
                tempSP.ParentPropertyId = key2.ParentId;
                tempSP.ParentId = newTopPropertyId;
                tempSP.Name = key2.Name;
                tempSP.PropertyLabel = key2.Parent.Name;
                tempSP.PropertyImage = string.Empty;
                tempSP.ProductId = newProductId;
                if (!tempSP.Update(out erMsg))
                {
                    erMsg = "添加商品属性时失败," + erMsg;
                    return false;
                }
                tempSP.SetProperty("__update", true);
            }
            else
            {
                // A new child reuses the parent's product only when firstId equals that ProductId
                // and it is positive; otherwise a new product row is copied from the main one.
                if (firstId == tempFoundPSP.ProductId && tempFoundPSP.ProductId > 0)
                {
                    newProductId = tempFoundPSP.ProductId;
                }
                else
                {
                    newProductId = CopyToNewLine(product, newData, propertyNames, productInfo, extends).ID;
                }
              
                tempPSP = SolteVex.Site.Service.ProductSaleProperty.Create();
                tempPSP.MasterId = product.MasterId;
                tempPSP.PropertyId = key2.ID;
                tempPSP.ParentId = newTopPropertyId;
                tempPSP.ParentPropertyId = key2.ParentId;
                tempPSP.Name = key2.Name;
                tempPSP.PropertyLabel = key2.Parent.Name;
                tempPSP.PropertyImage = string.Empty;
                tempPSP.ProductId = newProductId;
                // The new child is added and not marked; cleanup only walks records loaded before
                // the save, so the child is kept.
                if (!tempPSP.Add(out erMsg))
                {
                    erMsg = "更新商品属性时失败," + erMsg;
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 添加属性
    /// </summary>
    /// <param name="product"></param>
    /// <param name="newData"></param>
    /// <param name="firstId"></param>
    /// <param name="properyids"></param>
    /// <param name="propertyNames"></param>
    /// <param name="key1"></param>
    /// <param name="key2"></param>
    /// <param name="productInfo"></param>
    /// <param name="extends"></param>
    /// <param name="erMsg"></param>
    /// <returns></returns>
    private long AddProperty(SolteVex.Site.Service.Product product, long firstId, DataRow newData, string[] properyids, string[] propertyNames, SolteVex.Site.Service.ProductPropertyKey key1, SolteVex.Site.Service.ProductPropertyKey key2,
        DataRow productInfo, DataTable extends, ref long newTopPropertyId, ref string preTopProperty, out string erMsg)
    {
        // Handles a row whose first id has no stored top-level record. It returns the id of the
        // product that backs the new combination, or -1 with erMsg set; a firstId below 1 reuses
        // the main product, and any other value makes a copy.
        erMsg = string.Empty;
        long newProductId = -1;
        // With no stored records, rows 7,20 and then 7,21 arrive with firstId -1 and then with the
        // first returned id, so the main product carries 7,20 and a new row carries 7,21.
        if (firstId < 1)
        {
            newProductId = product.ID;
            product.Name = product.ShortName;
            product.AliaName = product.ShortName + " " + string.Join(" ", propertyNames);
            product.MarketPrice = _Convert.StrToDouble(newData["MarketPrice"].ToString(), 0);
            product.Quantity = _Convert.StrToInt(newData["Quantity"].ToString(), 0);
            product.SwapIntegral = _Convert.StrToInt(newData["SwapIntegral"].ToString(), 0);
            product.ProductCode = newData["ProductCode"].ToString();
            product.MemberPrice = _Convert.StrToDouble(newData["MemberPrice"].ToString(), 0);
            product.RelatedImages = newData["RelatedImages"].ToString();
            if (!product.Update(out erMsg))
            {
                return -1;
            }
        }
        else
        {
            newProductId = CopyToNewLine(product, newData, propertyNames, productInfo, extends).ID;
        }
        // A product id below 1 from either branch stops the method before any property record is
        // written.
        if (newProductId < 1)
        {
            erMsg = "添加商品属性时失败";
            return -1;
        }
        SolteVex.Site.Service.ProductSaleProperty tempPSP = SolteVex.Site.Service.ProductSaleProperty.Create();

        // A one-id row becomes a single top-level record that points straight at the product and
        // carries the row's PropertyImage.
        if (properyids.Length == 1)
        {
            tempPSP.MasterId = product.MasterId;
            tempPSP.PropertyId = key1.ID;
            tempPSP.ParentPropertyId = key1.ParentId;
            tempPSP.ParentId = -1;
            tempPSP.Name = key1.Name;
            tempPSP.PropertyLabel = key1.Parent.Name;
            tempPSP.PropertyImage = newData["PropertyImage"].ToString();
            tempPSP.ProductId = newProductId;
            if (!tempPSP.Add(out erMsg))
            {
                erMsg = "添加商品属性时失败," + erMsg;
                return -1;
            }
        }
        else
        {
            // A two-id row adds a parent only when its first id differs from the previous row's.
            // The parent has ProductId -1, and its ID is kept in newTopPropertyId for the children
            // that follow.
            if (preTopProperty != properyids[0])
            {
                tempPSP.MasterId = product.MasterId;
                tempPSP.PropertyId = key1.ID;
                tempPSP.ParentPropertyId = key1.ParentId;
                tempPSP.ParentId = -1;
                tempPSP.Name = key1.Name;
                tempPSP.PropertyLabel = key1.Parent.Name;
                tempPSP.PropertyImage = newData["PropertyImage"].ToString();
                tempPSP.ProductId = -1;
                if (!tempPSP.Add(out erMsg))
                {
                    erMsg = "添加商品属性时失败," + erMsg;
                    return -1;
                }
                preTopProperty = properyids[0];
                newTopPropertyId = tempPSP.ID;
            }

            // A new object is created so the child is added as its own record; it points at
            // newTopPropertyId and at the product.
            tempPSP = SolteVex.Site.Service.ProductSaleProperty.Create();
            tempPSP.MasterId = product.MasterId;
            tempPSP.PropertyId = key2.ID;
            tempPSP.ParentPropertyId = key2.ParentId;
            tempPSP.ParentId = newTopPropertyId;
            tempPSP.Name = key2.Name;
            tempPSP.PropertyLabel = key2.Parent.Name;
            tempPSP.PropertyImage = string.Empty;
            tempPSP.ProductId = newProductId;
            if (!tempPSP.Add(out erMsg))
            {
                erMsg = "添加商品属性时失败," + erMsg;
                return -1;
            }
        }
        return newProductId;
    }

    #endregion

    #region 公共
    /// <summary>
    /// 创建属性商品
    /// </summary>
    /// <param name="product">父商品</param>
    /// <param name="newData">新商品信息(价格,编码,数量)</param>
    /// <param name="rowInfo">父商品信息</param>
    /// <param name="extends">商品扩展资料</param>
    /// <returns>属性商品</returns>
    private SolteVex.Site.Service.Product CopyToNewLine(SolteVex.Site.Service.Product product, DataRow newData, string[] propertyNames, DataRow rowInfo, DataTable extends)
    {
        // Creates the product row for a combination by copying every non-id column of the main
        // product row and swapping in the row's quantity, prices, SwapIntegral, code and related
        // images. Name is set to ShortName and AliaName to ShortName plus the key names, and each
        // extends row is copied with MasterId pointing at the new product.
        SolteVex.Site.Service.Product newProduct = SolteVex.Site.Service.Product.Create();
        DBFactory factory = DBFactory.Create(true);
        try
        {
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect();
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect();

            foreach (DataColumn column in rowInfo.Table.Columns)
            {
                // Column names are compared in lower case, so any casing of id is skipped and the
                // switch matches names in any casing.
                string name = column.ColumnName.ToLower();
                if (name == "id") continue;
                fieldCollect.Add(column.ColumnName);
                switch (name)
                {
                    case "quantity":
                        fieldValueCollect.Add(newData["Quantity"]);
                        break;
                    case "marketprice":
                        fieldValueCollect.Add(newData["MarketPrice"]);
                        break;
                    case "memberprice":
                        fieldValueCollect.Add(newData["MemberPrice"]);
                        break;
                    case "swapintegral":
                        fieldValueCollect.Add(newData["SwapIntegral"]);
                        break;
                    case "productcode":
                        fieldValueCollect.Add(newData["ProductCode"]);
                        break;
                    case "alianame":
                        fieldValueCollect.Add(product.ShortName + " " + string.Join(" ", propertyNames));
                        break;
                    case "relatedimages":
                        fieldValueCollect.Add(newData["RelatedImages"]);
                        break;
                    case "name":
                        fieldValueCollect.Add(product.ShortName);
                        break;
                    default:
                        fieldValueCollect.Add(rowInfo[column]);
                        break;
                }
            }
            // The id returned by Insert becomes newProduct.ID and is used as MasterId for the
            // copied extends rows below.
            newProduct.ID = factory.Factory.Insert("T_Products", fieldCollect, fieldValueCollect);

            foreach (DataRow extend in extends.Rows)
            {
                fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect();
                fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect();

                foreach (DataColumn column in extends.Columns)
                {
                    string name = column.ColumnName.ToLower();
                    if (name == "id") continue;

                    if (name == "masterid")
                    {
                        fieldCollect.Add(column.ColumnName);
                        fieldValueCollect.Add(newProduct.ID);
                        continue;
                    }
                    fieldCollect.Add(column.ColumnName);
                    fieldValueCollect.Add(extend[column]);
                }

                factory.Factory.Insert("T_ProductExtends", fieldCollect, fieldValueCollect);
            }
            // The product is loaded again by the inserted id before it is returned.
            newProduct = SolteVex.Site.Service.Product.Create(newProduct.ID);
        }
        catch (Exception ex)
        {
            // On failure the factory is closed with true and the partly built object is returned;
            // AddProperty rejects its ID when that is below 1.
            factory.CloseFactory(true);
            RuntimeLog.Write.Error("保存销售属性-->CopyToNewLine 失败", ex);
            return newProduct;
        }
        factory.CloseFactory(false);
        return newProduct;
    }

    /// <summary>
    /// 修改属性商品
    /// </summary>
    /// <param name="fromProduct">父商品</param>
    /// <param name="toProduct">属性商品</param>
    /// <param name="newData">新商品信息(价格,编码,数量)</param>
    /// <param name="rowInfo">父商品信息</param>
    /// <param name="extends">商品扩展资料</param>
    /// <returns></returns>
    private bool CopyTo(SolteVex.Site.Service.Product fromProduct, SolteVex.Site.Service.Product toProduct, DataRow newData, string propertyName, DataRow rowInfo, DataTable extends)
    {
        // Rewrites an existing combination product, toProduct, in place from the main product row,
        // using the same column substitutions as CopyToNewLine except that AliaName uses the
        // already joined propertyName. Returns false on any exception.
        DBFactory factory = DBFactory.Create(true);
        try
        {
            Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect();
            Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect();

            foreach (DataColumn column in rowInfo.Table.Columns)
            {
                string name = column.ColumnName.ToLower();
                if (name == "id") continue;
                fieldCollect.Add(column.ColumnName);
                switch (name)
                {
                    case "quantity":
                        fieldValueCollect.Add(newData["Quantity"]);
                        break;
                    case "marketprice":
                        fieldValueCollect.Add(newData["MarketPrice"]);
                        break;
                    case "memberprice":
                        fieldValueCollect.Add(newData["MemberPrice"]);
                        break;
                    case "swapintegral":
                        fieldValueCollect.Add(newData["SwapIntegral"]);
                        break;
                    case "productcode":
                        fieldValueCollect.Add(newData["ProductCode"]);
                        break;
                    case "alianame":
                        fieldValueCollect.Add(fromProduct.ShortName + " " + propertyName);
                        break;
                    case "relatedimages":
                        fieldValueCollect.Add(newData["RelatedImages"]);
                        break;
                    case "name":
                        fieldValueCollect.Add(fromProduct.ShortName);
                        break;
                    default:
                        fieldValueCollect.Add(rowInfo[column]);
                        break;
                }
            }

            // Only the row whose Id equals toProduct.ID is updated.
            factory.Factory.Update("T_Products", fieldCollect, fieldValueCollect, "Id=" + toProduct.ID);

            foreach (DataRow extend in extends.Rows)
            {
                fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect();
                fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect();

                // dataType is reset for each extends row, so a row without a devicetype column is
                // handled as PC data.
                SitePublicEnum.DeviceDataType dataType = SitePublicEnum.DeviceDataType.PC数据;
                foreach (DataColumn column in extends.Columns)
                {
                    string name = column.ColumnName.ToLower();
                    if (name == "id") continue;

                    if (name == "masterid")
                    {
                        fieldCollect.Add(column.ColumnName);
                        fieldValueCollect.Add(toProduct.ID);
                        continue;
                    }
                    if (name == "devicetype")
                    {
                        // The device type read here decides which of toProduct's extends records
                        // this row replaces.
                        dataType = (SitePublicEnum.DeviceDataType)_Convert.StrToInt(extend[column].ToString(), -1);
                    }
                    fieldCollect.Add(column.ColumnName);
                    fieldValueCollect.Add(extend[column]);
                }

                // For each device type, toProduct's matching extends record is updated by its ID
                // when that ID is at least 1; otherwise a new extends row is inserted.
                if (dataType == SitePublicEnum.DeviceDataType.PC数据)
                {
                    if (toProduct.PCData.ID < 1)
                    {
                        factory.Factory.Insert("T_ProductExtends", fieldCollect, fieldValueCollect);
                    }
                    else
                    {
                        factory.Factory.Update("T_ProductExtends", fieldCollect, fieldValueCollect, "Id=" + toProduct.PCData.ID);
                    }
                }
                else if (dataType == SitePublicEnum.DeviceDataType.手机数据)
                {
                    if (toProduct.MobileData.ID < 1)
                    {
                        factory.Factory.Insert("T_ProductExtends", fieldCollect, fieldValueCollect);
                    }
                    else
                    {
                        factory.Factory.Update("T_ProductExtends", fieldCollect, fieldValueCollect, "Id=" + toProduct.MobileData.ID);
                    }
                }
                else if (dataType == SitePublicEnum.DeviceDataType.微信数据)
                {
                    if (toProduct.WeixinData.ID < 1)
                    {
                        factory.Factory.Insert("T_ProductExtends", fieldCollect, fieldValueCollect);
                    }
                    else
                    {
                        factory.Factory.Update("T_ProductExtends", fieldCollect, fieldValueCollect, "Id=" + toProduct.WeixinData.ID);
                    }
                }
                else if (dataType == SitePublicEnum.DeviceDataType.Interface)
                {
                    if (toProduct.AppData.ID < 1)
                    {
                        factory.Factory.Insert("T_ProductExtends", fieldCollect, fieldValueCollect);
                    }
                    else
                    {
                        factory.Factory.Update("T_ProductExtends", fieldCollect, fieldValueCollect, "Id=" + toProduct.AppData.ID);
                    }
                }
                else
                {
                    // A device type outside the four handled values closes the factory and throws;
                    // the catch below then closes it again, logs the error and returns false.
                    factory.CloseFactory(true);
                    throw new NotImplementedException();
                }
            }
        }
        catch (Exception ex)
        {
            factory.CloseFactory(true);
            RuntimeLog.Write.Error("保存销售属性-->CopyTo 失败", ex);
            return false;
        }
        finally
        {
            // The cached entry for toProduct is removed on both success and failure, and on
            // success this happens before the factory is closed.
            CacheData.Remove("Product." + toProduct.ID);
        }
        factory.CloseFactory(false);
        return true;
    }
    #endregion
}
