/*
 * Exposes SolteVex.Site.Service.Product under this namespace with its own static factories, and
 * the new modifiers hide the base Create members. Create() returns this subclass with id -1, while
 * Create(id) and Create(DataRow) build base Service.Product instances through
 * ServiceFactoryCreator, passing 10800.
 */
using System;
using System.Collections.Generic;
using System.Data;

using SolteVex.Site.Service;
using SolteVex.Site.Service.Base;
using SolteVex.Site.Business.Navigate.Base;

namespace SolteVex.Site.Business.Navigate.Public
{
     public class Product : SolteVex.Site.Service.Product
     {
          protected Product() { }

          protected Product(Int64 id) : base(id) { }

          protected Product(DataRow rowInfo) : base(rowInfo) { }

          public static new Product Create()
          {
               return new Product(-1);
          }

          public new static SolteVex.Site.Service.Product Create(Int64 id)
          {
               return ServiceFactoryCreator.Create<SolteVex.Site.Service.Product>(id, 10800);
          }

          public static List<IDataContent> Create(Int64[] ids)
          {
               // Product.TableID and Product.QueryFields resolve to the statics inherited from the
               // base class.
               return ServiceFactoryCreator.Create<SolteVex.Site.Service.Product, IDataContent>(Product.TableID, ids, Product.QueryFields);
          }

          public static List<IService> CreateGeneral(Int64[] ids)
          {
               return ServiceFactoryCreator.Create<SolteVex.Site.Service.Product, IService>(Product.TableID, ids, Product.QueryFields);
          }

          public new static SolteVex.Site.Service.Product Create(DataRow rowInfo)
          {
               return ServiceFactoryCreator.Create<SolteVex.Site.Service.Product>(rowInfo, 10800);
          }
     }
}
