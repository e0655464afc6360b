/*
 * Holds one row of the F8_ProductDiscount table: a quantity range, a discount with its type and
 * way, and the product and type it applies to. Instances are built through the Create methods,
 * which start empty, load a row by Id through the data factory, or read a given DataRow; the last
 * two fill the properties through Init. Update writes the edited fields back by Id, once
 * VerifyUpdate confirms the record has one.
 */
using System;
using System.Data;
using Shove;
using SolteVex.Site.Business;

namespace SolteVex.Site.Service
{
    public class ProductDiscount:Base.Service,IDisposable{

private double _Discount = 0.0;
public double Discount
{
get
{
return this._Discount;
}
set
{
this._Discount = value;
}
}

private SolteVex.Site.Business.SitePublicEnum.DiscountType _DiscountType;
public SolteVex.Site.Business.SitePublicEnum.DiscountType DiscountType
{
get
{
return this._DiscountType;
}
set
{
this._DiscountType = value;
}
}

private SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay _DiscountWay;
public SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay DiscountWay
{
get
{
return this._DiscountWay;
}
set
{
this._DiscountWay = value;
}
}

private long _RelationId = -1;
public long RelationId
{
get
{
return this._RelationId;
}
set
{
this._RelationId = value;
}
}

private long _RelationType = -1;
public long RelationType
{
get
{
return this._RelationType;
}
set
{
this._RelationType = value;
}
}

private int _FromQuantity = 0;
public int FromQuantity
{
get
{
return this._FromQuantity;
}
set
{
this._FromQuantity = value;
}
}

private int _ToQuantity = 0;
public int ToQuantity
{
get
{
return this._ToQuantity;
}
set
{
this._ToQuantity = value;
}
}


~ProductDiscount() {
}
#region IDisposable Members
public void Dispose() {
this._Dispose();
GC.SuppressFinalize(this);
}
/// <summary>
/// Set on the first Dispose call, so later calls do nothing.
/// </summary>
private bool isDispose = false;
private void _Dispose() {
if (this.isDispose)
return;
this.isDispose = true;
}

#endregion

protected ProductDiscount():this(-1) {
}
protected ProductDiscount(long id){
this.TableName = "F8_ProductDiscount";

// Ids below 1 leave the default values (-1 ids, zero quantities) without touching the database.
if (id < 1)
{
return;
}

if (!this.OpenFactory(false))
{
return;
}

DataTable dataTable = null;

try
{
dataTable = this.Factory.Open(this.TableName,
new Shove.DatabaseFactory.Factory.FieldCollect(QueryFields),

"Id" + "=" + id,
string.Empty,
0,
1);
}
catch (Exception ex)
{
// On a failed query the error is recorded and the object keeps its defaults, so callers see ID
// below 1 rather than an exception.
this.CloseFactory(true);
SolteVex.Site.Business.SitePublicFunction.RecordError(ex);
return;
}

this.CloseFactory(false);

// No matching row also leaves the defaults.
if (dataTable == null || dataTable.Rows.Count == 0)
{
return;
}

this.Init(dataTable.Rows[0]);
dataTable.Dispose();
}
protected ProductDiscount(DataRow rowInfo){
// The table lets GetProperty read the columns that have no property (UserGroupId, listed by Productconfig).
this.TableName = "F8_ProductDiscount";
this.Init(rowInfo);
}
private void Init(DataRow rowInfo){
if (rowInfo == null)
{
return;
}

// Each column is parsed from its string form; an unparsable value falls back to -1, or to 0 for
// Discount. The ProductId column feeds RelationId and TypeId feeds RelationType.
ID = _Convert.StrToLong(rowInfo["Id"].ToString(),
-1);
this.RelationId = _Convert.StrToInt(rowInfo["ProductId"].ToString(),
-1);
this.FromQuantity = _Convert.StrToInt(rowInfo["FromQuantity"].ToString(),
-1);
this.ToQuantity = _Convert.StrToInt(rowInfo["ToQuantity"].ToString(),
-1);
this.Discount = _Convert.StrToDouble(rowInfo["Discount"].ToString(),
0);
// The parsed int is cast to the enum as is, so -1 or an unknown code becomes an enum value with no
// named member.
this.DiscountType = (SolteVex.Site.Business.SitePublicEnum.DiscountType)(_Convert.StrToInt(rowInfo["DiscountType"].ToString(),
-1));
this.DiscountWay = (SolteVex.Site.Business.SitePublicEnum.ProductDiscountWay)(_Convert.StrToInt(rowInfo["DiscountWay"].ToString(),
-1));
this.RelationType = _Convert.StrToLong(rowInfo["TypeId"].ToString(),
-1);
}
public static ProductDiscount Create() {
return new ProductDiscount();
}
public static ProductDiscount Create(long id){
return new ProductDiscount(id);
}
public static ProductDiscount Create(DataRow rowInfo){
return new ProductDiscount(rowInfo);
}
public bool Update(out string erMsg){
erMsg = string.Empty;

// For a record without a saved Id this returns false with an empty message.
if (!this.VerifyUpdate(out erMsg))
{
return false;
}

if (!this.OpenFactory(false))
{
erMsg = SitePublicFunction.BuildReturnMsg(1, new string[0]);
return false;
}

// ProductId and DiscountWay are not in this list, so Update leaves their stored values unchanged.
Shove.DatabaseFactory.Factory.FieldCollect fieldCollect = new Shove.DatabaseFactory.Factory.FieldCollect(
new string[]{
"FromQuantity",
"ToQuantity",
"Discount",
"DiscountType",
"TypeId"
});

// Values are listed in the same order as the field names above.
Shove.DatabaseFactory.Factory.FieldValueCollect fieldValueCollect = new Shove.DatabaseFactory.Factory.FieldValueCollect(
new object[]{
this.FromQuantity,
this.ToQuantity,
this.Discount,
this.DiscountType,
this.RelationType
});

try
{
this.Factory.Update(this.TableName,
fieldCollect,
fieldValueCollect,
"Id" + "=" + this.ID);
}
catch (Exception ex)
{
this.CloseFactory(true);
// The exception text is both recorded and returned to the caller.
erMsg = ex.Message;
SolteVex.Site.Business.SitePublicFunction.RecordMsg(erMsg);
return false;
}

this.CloseFactory(false);
return true;
}
public override bool VerifyAdd(out string erMsg) {
erMsg = string.Empty;
return true;
}
public override bool VerifyUpdate(out string erMsg) {
erMsg = string.Empty;

// An Id is required because the update is matched on it.
if (this.ID < 1)
{
return false;
}

return true;
}
/// <summary>
/// Selects every column, so Init and GetProperty can read any of them.
/// </summary>
public static string[] QueryFields = new string[]{"*"};
}
}
