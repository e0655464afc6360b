-- The site database (SQLite) of the generated web site: the T_* and F8_* tables with the columns
-- that the code of parts 004, 005, 007, 008, 012 and 001 reads and writes, and the views that
-- Business/SiteRefreshView.cs defines (VT_*, VF8_*: its own SQL for each device), and V_Tables,
-- each table's columns with their alias and isShow, which the desktop's 站点数据库管理 reads.
-- Tables that part 005's upgrade scripts create (EIMS3_BUpdateTableSql*) keep those scripts'
-- columns and types; the other columns are those the code names (Factory.Open/Insert/Update field
-- lists, the services' QueryFields and row reads, the SQL strings, the views); T_ColumnsConfig has
-- none of the names that the field lists (FieldFactory) take from T_TableColumns beside its b.*, nor
-- T_NewsComments and T_ProductComments those that the 评论 lists (DataListData) take from the article
-- or product and its category beside their a.*, as MariaDB refuses a derived table with two columns
-- of one name.
-- A text column has the type that the seed's T_TableColumns gives it (also on its extension table),
-- else the upgrade scripts' NVARCHAR(n) or TEXT, else TEXT: 切换数据库 sizes a bare NVARCHAR from
-- the data it finds, and MariaDB would cut longer text written later.
-- build/web.sh creates web/App_Data/site.db from this file and build/site-seed.sql when it is
-- missing.
CREATE TABLE IF NOT EXISTS [F8_Banks] (
    [Id] INTEGER PRIMARY KEY NOT NULL,
    [Name] NVARCHAR(100),
    [LogoAddr] NVARCHAR(200),
    [Status] BOOLEAN DEFAULT 1,
    [Type] INTEGER DEFAULT 0,
    [Sort] INTEGER DEFAULT 0
);
CREATE TABLE IF NOT EXISTS [F8_CarriageCompany] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [CarriageWayId] INTEGER,
    [Name] NVARCHAR(100),
    [Telephone] NVARCHAR(30),
    [Contacter] NVARCHAR(30),
    [Address] NVARCHAR(200),
    [Mobile] NVARCHAR(20),
    [Email] NVARCHAR(30),
    [CompanyUrl] NVARCHAR(500),
    [FoundUrl] NVARCHAR(500),
    [FirstWeight] FLOAT DEFAULT 1,
    [ContinuedHeavyWeight] FLOAT DEFAULT 1,
    [IsLogisticsInsured] BOOLEAN DEFAULT 0,
    [InsuredRate] FLOAT DEFAULT 0,
    [MinInsuranceFee] REAL DEFAULT 0,
    [isUsed] BOOLEAN DEFAULT 1,
    [IsDefault] BOOLEAN DEFAULT 0,
    [Sort] INTEGER DEFAULT -1,
    [CostType] INTEGER DEFAULT 1,
    [CarriageCompanyId] INTEGER,
    [DataType] TEXT,
    [Description] NVARCHAR(100),
    [IsCashOnDelivery] INTEGER,
    [Money] REAL,
    [NewsId] INTEGER,
    [ProductID] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_CarriageCost] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [CarriageCompanyId] INTEGER DEFAULT -1,
    [CountryId] INTEGER,
    [ProvinceId] INTEGER DEFAULT -1,
    [CityId] INTEGER DEFAULT -1,
    [AreaId] INTEGER DEFAULT -1,
    [Money] FLOAT DEFAULT 0,
    [ContinuedHeavyMoney] FLOAT DEFAULT 0,
    [IsCashOnDelivery] BOOLEAN DEFAULT 0
);
CREATE TABLE IF NOT EXISTS [F8_CarriageWay] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ParentId] INTEGER,
    [Name] NVARCHAR(20),
    [CooperationNo] INTEGER,
    [Description] NVARCHAR(200),
    [IsUsed] BOOLEAN DEFAULT 0,
    [IsDefault] BOOLEAN DEFAULT 0,
    [Sort] INTEGER DEFAULT -1
);
CREATE TABLE IF NOT EXISTS [F8_CouponDiscount] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [TypeId] INTEGER,
    [CouponId] INTEGER,
    [MinFrom] INTEGER,
    [MaxFrom] INTEGER,
    [DiscountType] INTEGER,
    [DiscountValue] Float
);
CREATE TABLE IF NOT EXISTS [F8_CouponMoney] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Money] INTEGER,
    [CouponType] INTEGER,
    [IsDelete] Boolean default 0
);
CREATE TABLE IF NOT EXISTS [F8_Coupons] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [CouponNo] NVARCHAR(30),
    [DateTime] DateTime,
    [Money] INTEGER,
    [ShoppingMoney] Float,
    [Type] INTEGER,
    [UseTime] DateTime,
    [Status] INTEGER,
    [ActiveTime] DATETIME,
    [BarCodeImage] NVARCHAR(50),
    [Batch] NVARCHAR(50),
    [CouponType] TEXT,
    [DeleReason] NVARCHAR(1000),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [EleCoupon] NVARCHAR(500),
    [EndTime] DATETIME,
    [MinShoppingMoney] REAL,
    [MoneyId] INTEGER,
    [OrderId] INTEGER,
    [Password] NVARCHAR(50),
    [ReleaseMobile] TEXT,
    [ReleaseTime] DATETIME,
    [ReleaseUserId] INTEGER,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_CouponTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [CouponType] INTEGER,
    [Name] NVARCHAR(100),
    [DateTime] DateTime,
    [ReleType] INTEGER,
    [ReleIds] NVARCHAR(500),
    [UserId] INTEGER,
    [OrderId] INTEGER,
    [ProductType] TEXT,
    [ReleaseUserId] INTEGER,
    [Status] INTEGER,
    [TDimId] INTEGER,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_CPSRegister] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId] INTEGER,
    [GiveUserMoney] REAL,
    [RegisterFrom] NVARCHAR(200),
    [RegisterIp] NVARCHAR(30),
    [CpsUserId] INTEGER,
    [CpsUrlId] INTEGER,
    [CpsGetMoney] REAL
);
CREATE TABLE IF NOT EXISTS [F8_CPSUrl] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] TIMESTAMP NOT NULL,
    [Money] FLOAT DEFAULT 0,
    [Url] NVARCHAR(1000),
    [UserId] INTEGER,
    [Status] INTEGER,
    [UrlType] INTEGER,
    [OrderId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_DeliveryAddress] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId] INTEGER DEFAULT -1,
    [Contacter] NVARCHAR(50),
    [Telephone] NVARCHAR(20),
    [Mobile] NVARCHAR(15),
    [PostCode] NVARCHAR(10),
    [Address] NVARCHAR(500),
    [ProvinceId] INTEGER DEFAULT -1,
    [CityId] INTEGER DEFAULT -1,
    [AreaId] INTEGER DEFAULT -1,
    [IsDefault] BOOLEAN DEFAULT 0,
    [CountryId] INTEGER DEFAULT -1,
    [CompanyName] NVARCHAR(100),
    [Email] NVARCHAR(50),
    [ForeignAreaName] NVARCHAR(50),
    [ForeignChargeId] INTEGER,
    [ForeignCityName] NVARCHAR(50),
    [ForeignCountryName] NVARCHAR(50),
    [ForeignProvinceName] NVARCHAR(50),
    [TypeId] INTEGER,
    [LastName] NVARCHAR(100),
    [CallTitle] NVARCHAR(20),
    [Extend1] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [F8_Departments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [TypeId] INTEGER DEFAULT -1,
    [DataTime] TIMESTAMP,
    [Name] NVARCHAR(50),
    [Address] NVARCHAR(100),
    [Telephone] NVARCHAR(30),
    [Contacter] NVARCHAR(30),
    [Description] NVARCHAR(1000),
    [RelePerson] NVARCHAR(100),
    [DeliveryExpense] TEXT,
    [DepartDetailsPage] NVARCHAR(50),
    [DepartNO] NVARCHAR(50),
    [Email] NVARCHAR(50),
    [ImageUrl] NVARCHAR(50),
    [Mobile] NVARCHAR(50),
    [SaleTime] DATETIME,
    [StarLevel] INTEGER,
    [TrafficRoute] NVARCHAR(200)
);
CREATE TABLE IF NOT EXISTS [F8_DepartmentsTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [Name] NVARCHAR(50),
    [Order] INTEGER,
    [ParentIDList] NVARCHAR(2000)
);
CREATE TABLE IF NOT EXISTS [F8_DrawMoney] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Status] INTEGER,
    [DateTime] DateTime,
    [UserId] INTEGER,
    [DrawMoney] Float,
    [BankId] INTEGER,
    [BankName] NVARCHAR(100),
    [BankAccount] NVARCHAR(40),
    [Payee] NVARCHAR(40),
    [VerifyOperId] INTEGER,
    [VerifyTime] DateTime,
    [PayOperId] INTEGER,
    [PayTime] DateTime,
    [CostType] INTEGER default 1,
    [CostPercent] Float,
    [CostMoney] Float,
    [ReturnReason] NVARCHAR(300)
);
CREATE TABLE IF NOT EXISTS [F8_ExChangeDetail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ExchangeId] INTEGER,
    [ProductId] INTEGER,
    [ProductCode] NVARCHAR(300),
    [ProductName] NVARCHAR(500),
    [Quantity] INTEGER,
    [PriceVip] float
);
CREATE TABLE IF NOT EXISTS [F8_ExChangeOrder] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ExchangeNo] NVARCHAR(50),
    [OrderId] INTEGER,
    [DateTime] DateTime,
    [UserId] INTEGER,
    [Status] INTEGER default 1,
    [Reason] NVARCHAR(500),
    [VerifyTime] DateTime,
    [VerifyOperId] INTEGER,
    [BackReason] NVARCHAR(500),
    [ReSendTime] DateTime,
    [ReReceiveTime] DateTime,
    [ExSendTime] DateTime,
    [ExFinishTime] DateTime,
    [ExFinishOperId] INTEGER,
    [OrderDetailId] INTEGER,
    [DiffMoney1] FLOAT,
    [PayType1] INTEGER,
    [IsPayMoney1] boolean,
    [DiffMoney2] FLOAT,
    [PayType2] INTEGER,
    [IsPayMoney2] boolean,
    [ReReceiver] NVARCHAR(30),
    [ReReceiveAddress] NVARCHAR(300),
    [ReReceivePostCode] NVARCHAR(10),
    [ReReceiverTele] NVARCHAR(20),
    [ReReceiverMobile] NVARCHAR(20),
    [ReCarriageCompany] NVARCHAR(50),
    [ReCarriageNo] NVARCHAR(30),
    [ReCarriageTele] NVARCHAR(20),
    [ReCarriageUrl] NVARCHAR(100),
    [ReForecastArriveTime] DateTime,
    [ExReceiver] NVARCHAR(30),
    [ExCarriageWayId] INTEGER,
    [ExCarriageCompanyId] INTEGER,
    [ExReceiveAddressId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_Favorites] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ProductId] INTEGER,
    [DateTime] TIMESTAMP,
    [UserId] INTEGER,
    [Content] TEXT,
    [TypeId] INTEGER,
    [Params] NVARCHAR(300),
    [ParamsIds] NVARCHAR(300)
);
CREATE TABLE IF NOT EXISTS [F8_InnerLetter] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Sender] NVARCHAR(30),
    [ReceiveUser] TEXT,
    [ReceiveGroup] TEXT,
    [Title] NVARCHAR(200),
    [Content] TEXT,
    [SendTime] TIMESTAMP,
    [IsSystem] BOOLEAN DEFAULT 0,
    [IsReComment] BOOLEAN DEFAULT 0,
    [ReceiveGroupIds] NVARCHAR(500),
    [ReceiveUserIds] NVARCHAR(500),
    [SenderId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_InnerLetterTemplate] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] TIMESTAMP,
    [Name] NVARCHAR(30),
    [Title] NVARCHAR(1000),
    [Content] TEXT
);
CREATE TABLE IF NOT EXISTS [F8_InnerReplyLetter] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] NVARCHAR(30),
    [TitleId] INTEGER,
    [DateTime] TIMESTAMP,
    [Content] TEXT,
    [IsDelete] BOOLEAN DEFAULT 0,
    [IsRead] BOOLEAN DEFAULT 0,
    [IsReplay] BOOLEAN DEFAULT 0,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_Instalment] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [OrderId] INTEGER,
    [FirstPayTime] DateTime,
    [SecondPayTime] DateTime,
    [ThreePayTime] DateTime,
    [FirstMoney] Float,
    [SecondMoney] Float,
    [ThreeMoney] Float
);
CREATE TABLE IF NOT EXISTS [F8_Language] (
    [Number] INTEGER PRIMARY KEY NOT NULL,
    [Group] NVARCHAR(50),
    [IsCustom] Boolean default 0,
    [CH] NVARCHAR(500),
    [EN] NVARCHAR(500)
);
CREATE TABLE IF NOT EXISTS [F8_Options] (
    [Id] INTEGER NOT NULL,
    [Group] NVARCHAR(100),
    [Name] NVARCHAR(200),
    [Key] NVARCHAR(100),
    [Value] NVARCHAR(2000),
    [IsCanEdit] BOOLEAN NOT NULL DEFAULT 1,
    [IsPassword] BOOLEAN NOT NULL DEFAULT 0,
    [Remark] NVARCHAR(255),
    [AppColumnName] TEXT,
    [ColumnName] TEXT,
    [MColumnName] TEXT,
    [TableId] INTEGER,
    PRIMARY KEY (Id ASC)
);
CREATE TABLE IF NOT EXISTS [F8_OrderDetails] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderId] INTEGER DEFAULT -1,
    [ProductId] INTEGER,
    [ProductCode] NVARCHAR(300),
    [ProductName] NVARCHAR(1000),
    [ProductPic] NVARCHAR(300),
    [Weight] FLOAT DEFAULT 0,
    [PriceOrig] FLOAT,
    [PriceVip] FLOAT,
    [ActualPrice] FLOAT,
    [Quantity] INTEGER,
    [Integral] INTEGER,
    [BindProducts] NVARCHAR(300),
    [Params] NVARCHAR(300),
    [ParamsIds] NVARCHAR(300),
    [CouponNo] TEXT,
    [CustomizedDesc] NVARCHAR(100),
    [CustomizedMoney] REAL,
    [DepartmentTypeId] INTEGER,
    [Description] NVARCHAR(500),
    [DetailStatus] INTEGER,
    [Discount] INTEGER,
    [EventPerson] NVARCHAR(500),
    [GiftCouponId] INTEGER,
    [IsCommented] INTEGER,
    [MasterId] INTEGER,
    [Name] TEXT,
    [NewsId] INTEGER,
    [PayType] TEXT,
    [PrepaidAmount] REAL,
    [RebateMoney] REAL,
    [Status] INTEGER,
    [SwapIntegral] INTEGER,
    [type] TEXT,
    [TypeId] INTEGER,
    [ParentId] INTEGER,
    [PackageId] INTEGER,
    [PackageProIds] NVARCHAR(200),
    [OrigPriceFrom] NVARCHAR(200)
);
CREATE TABLE IF NOT EXISTS [F8_Orders] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ParentId] INTEGER,
    [UserId] INTEGER,
    [DateTime] TIMESTAMP,
    [OrderNo] NVARCHAR(50),
    [PayType] INTEGER,
    [CarriageWayId] INTEGER,
    [CarriageCompanyId] INTEGER,
    [CarriageNo] NVARCHAR(30),
    [CarriageCost] FLOAT,
    [TotalMoney] FLOAT,
    [ActualTotalMoney] FLOAT,
    [ProductNames] TEXT,
    [Status] INTEGER DEFAULT 0,
    [OrderType] INTEGER,
    [IsDivided] BOOLEAN,
    [CouponIDs] NVARCHAR(100),
    [UsedIntegral] INTEGER,
    [PrintNum] INTEGER,
    [Receiver] NVARCHAR(30),
    [CountryId] INTEGER,
    [ProvinceId] INTEGER,
    [CityId] INTEGER,
    [AreaId] INTEGER,
    [Address] NVARCHAR(300),
    [Telephone] NVARCHAR(30),
    [Mobile] NVARCHAR(20),
    [PostCode] NVARCHAR(6),
    [Email] NVARCHAR(50),
    [AddIP] NVARCHAR(20),
    [Description] TEXT,
    [InvalidWhy] TEXT,
    [LastStatus] INTEGER,
    [IsInvoice] BOOLEAN,
    [InvoiceTitle] NVARCHAR(300),
    [ProduceIntegral] INTEGER DEFAULT 0,
    [TotalWeight] FLOAT DEFAULT 0,
    [DeliveryAddressId] INTEGER,
    [CouponToMoney] REAL,
    [DeliveryTime] NVARCHAR(200),
    [DepartmentId] INTEGER,
    [DeviceType] TEXT,
    [ExchageOrderId] INTEGER,
    [GiftCouponId] INTEGER,
    [GiftCouponIDs] NVARCHAR(500),
    [Integral] INTEGER,
    [IntegralToMoney] REAL,
    [InvalidType] TEXT,
    [OrderId] INTEGER,
    [ReceiveTime] DATETIME,
    [ReleationId] INTEGER,
    [ShoppingMoney] REAL,
    [TaxInvoiceId] INTEGER,
    [TotalPrepaidAmount] REAL,
    [TypeId] INTEGER,
    [UseBanlance] TEXT,
    [UseOnlineMoney] REAL,
    [BackRemark] TEXT,
    [TravelTime] DATETIME,
    [ProductType] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_OrdersLog] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OptionId] INTEGER,
    [ReleationId] INTEGER,
    [Status] INTEGER,
    [DateTime] TIMESTAMP,
    [OptionContent] TEXT,
    [BusinessId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_OrderStatus] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [OrderStatus] NVARCHAR(20),
    [FontStatus] NVARCHAR(20),
    [Identify] INTEGER,
    [Description] NVARCHAR(200),
    [IsShow] BOOLEAN,
    [FontStatusEN] TEXT
);
CREATE TABLE IF NOT EXISTS [F8_ProductBrowseRecord] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INTEGER,
    [DateTime] DateTime,
    [ProductId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_ProductConsult] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [ProductId] INTEGER,
    [Title] NVARCHAR(200),
    [Content] NVARCHAR(1000),
    [Ip] NVARCHAR(50),
    [UserId] INTEGER,
    [IsReply] Boolean default 0,
    [ReplyUserId] INTEGER,
    [ReplyContent] NVARCHAR(1000),
    [ReplyDateTime] DateTime
);
CREATE TABLE IF NOT EXISTS [F8_ProductDiscount] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Discount] REAL,
    [DiscountType] TEXT,
    [DiscountWay] TEXT,
    [FromQuantity] INTEGER,
    [ProductId] INTEGER,
    [ToQuantity] INTEGER,
    [TypeId] INTEGER,
    [UserGroupId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_ProtectPWSQuestion] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Question] NVARCHAR(200),
    [Order] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_RebateTotall] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UsersName] NVARCHAR(50),
    [Year] NVARCHAR(10),
    [Month] NVARCHAR(10),
    [SumSalesQuantity] INTEGER,
    [SumRebateMoney] FLOAT,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_ReturnOrder] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [OrderId] INTEGER,
    [DateTime] DateTime,
    [UserId] INTEGER,
    [Status] INTEGER default 1,
    [Reason] NVARCHAR(500),
    [VerifyTime] DateTime,
    [VerifyOperId] INTEGER,
    [BackReason] NVARCHAR(500),
    [SendTime] DateTime,
    [FinishTime] DateTime,
    [FinishOperId] INTEGER,
    [OrderDetailId] INTEGER,
    [ReturnToType] INTEGER,
    [ReturnMoney] Float,
    [Receiver] NVARCHAR(30),
    [ReceiveAddress] NVARCHAR(300),
    [ReceivePostCode] NVARCHAR(20),
    [ReceiverTele] NVARCHAR(20),
    [ReceiverMobile] NVARCHAR(20),
    [CarriageCompany] NVARCHAR(50),
    [CarriageNo] NVARCHAR(30),
    [CarriageTele] NVARCHAR(20),
    [CarriageUrl] NVARCHAR(100),
    [ForecastArriveTime] DateTime
);
CREATE TABLE IF NOT EXISTS [F8_ShoppingCart] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INTEGER,
    [IsUsed] Boolean,
    [DateTime] DateTime,
    [ProductId] INTEGER,
    [Quantity] TEXT,
    [ShoppingCartId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_ShoppingCartDetail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ShoppingCartId] INTEGER DEFAULT -1,
    [ProductId] INTEGER,
    [ParentId] INTEGER,
    [Quantity] INTEGER,
    [Params] NVARCHAR(300),
    [Description] NVARCHAR(500),
    [PackageId] INTEGER,
    [PackageProIds] NVARCHAR(200),
    [OrigPriceFrom] NVARCHAR(200),
    [RebateMoney] FLOAT,
    [CustomizedDesc] NVARCHAR(100),
    [DepartmentTypeId] INTEGER,
    [PrepaidAmount] Float,
    [IsUsed] INTEGER,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [F8_SMS] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [From] NVARCHAR(20),
    [To] NVARCHAR(20),
    [DateTime] TIMESTAMP,
    [Content] TEXT,
    [IsSent] BOOLEAN
);
CREATE TABLE IF NOT EXISTS [F8_TaxInvoice] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UnitName] NVARCHAR(50),
    [TaxpayerNumber] NVARCHAR(25),
    [RegisterAddress] NVARCHAR(50),
    [RegisterPhone] NVARCHAR(50),
    [BankName] NVARCHAR(50),
    [BankAccount] NVARCHAR(30),
    [TakerName] NVARCHAR(10),
    [TakerPhone] NVARCHAR(50),
    [ProvinceId] INTEGER,
    [CityId] INTEGER,
    [AreaId] INTEGER,
    [TakerAddress] NVARCHAR(100),
    [InvoiceContent] TEXT,
    [BusinessLicense] NVARCHAR(50),
    [TaxRegistration] NVARCHAR(50),
    [BankLicence] NVARCHAR(50),
    [TaxpayerCertif] NVARCHAR(50),
    [InvoiceType] INTEGER,
    [UserId] INTEGER,
    [IsDefault] Boolean default 0,
    [Name] TEXT
);
CREATE TABLE IF NOT EXISTS [F8_Thread] (
    [Identify] NVARCHAR(40) PRIMARY KEY,
    [AddTime] DateTime,
    [CommandType] INTEGER,
    [CommandName] INTEGER,
    [Parameters] NVARCHAR(500),
    [RunCount] INTEGER,
    [LastRunTime] DateTime,
    [Description] NVARCHAR(200)
);
CREATE TABLE IF NOT EXISTS [F8_UserBank] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [UserId] INTEGER,
    [BankType] INTEGER,
    [CostPercent] Float,
    [BankName] NVARCHAR(200),
    [BankAccount] NVARCHAR(50),
    [Name] NVARCHAR(50),
    [Remark] NVARCHAR(500)
);
CREATE TABLE IF NOT EXISTS [F8_UserDetails] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId] INTEGER NOT NULL DEFAULT -1,
    [RelatedUserId] INTEGER DEFAULT -1,
    [OrderId] INTEGER DEFAULT -1,
    [DateTime] TIMESTAMP,
    [OperType] INTEGER DEFAULT -1,
    [Money] FLOAT DEFAULT 0,
    [FormalitiesFees] FLOAT DEFAULT 0,
    [UserPayDetailId] INTEGER DEFAULT -1,
    [PayBank] NVARCHAR(100),
    [OrderType] INTEGER,
    [Description] NVARCHAR(255)
);
CREATE TABLE IF NOT EXISTS [F8_UserIntegral] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DateTime] TIMESTAMP,
    [UserId] INTEGER,
    [OperType] INTEGER,
    [Integral] INTEGER,
    [OperIp] NVARCHAR(30),
    [OrderType] INTEGER,
    [OrderId] INTEGER,
    [Description] TEXT(255)
);
CREATE TABLE IF NOT EXISTS [F8_UserPayDetails] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId] INTEGER NOT NULL DEFAULT -1,
    [PayType] NVARCHAR(100),
    [Money] FLOAT NOT NULL DEFAULT 0,
    [FormalitiesFees] FLOAT NOT NULL DEFAULT 0,
    [RealMoney] FLOAT NOT NULL DEFAULT 0,
    [OrderType] INTEGER NOT NULL DEFAULT -1,
    [OrderId] INTEGER NOT NULL DEFAULT -1,
    [DateTime] TIMESTAMP,
    [Status] INTEGER,
    [DealDateTime] TIMESTAMP,
    [Description] NVARCHAR(255),
    [CallBackUrl] TEXT
);
CREATE TABLE IF NOT EXISTS [F8_UserPayNumberList] (
    [PayNumber] INTEGER NOT NULL,
    [Money] REAL NOT NULL,
    PRIMARY KEY (PayNumber ASC),
    CONSTRAINT [Constraint] UNIQUE (PayNumber ASC, Money ASC)
);
CREATE TABLE IF NOT EXISTS [T_AdvisoryExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Content] NVARCHAR(1000),
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [ReplyContent] NVARCHAR(1000),
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_Advisorys] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Address] NVARCHAR(300),
    [App_IsShow] TEXT,
    [App_Name] TEXT,
    [AuthorName] NVARCHAR(50),
    [ClientIp] TEXT,
    [Company] TEXT,
    [CompanyUrl] TEXT,
    [DateTime] DATETIME,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [Email] NVARCHAR(50),
    [Fax] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsAudited] INTEGER,
    [IsReply] INTEGER,
    [IsShowIp] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [Mobile] TEXT,
    [MSN] TEXT,
    [order] INTEGER,
    [PostCode] TEXT,
    [ProductId] INTEGER,
    [ProductName] TEXT,
    [QQ] TEXT,
    [ReleVirtualType] NVARCHAR(100),
    [ReplyTime] DATETIME,
    [Sex] TEXT,
    [Telephone] NVARCHAR(50),
    [Title] NVARCHAR(200),
    [UpdateHTML] TEXT,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_AdvisoryTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT
);
CREATE TABLE IF NOT EXISTS [T_AdvisoryTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AuditBrowsePage] NVARCHAR(200),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000)
);
CREATE TABLE IF NOT EXISTS [T_AppClient] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DeviceId] NVARCHAR(50),
    [YearMonth] DateTime
);
CREATE TABLE IF NOT EXISTS [T_AppSendMsg] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Name] NVARCHAR(20),
    [NavigateId] INTEGER,
    [ContentId] INTEGER,
    [Status] INTEGER,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_AppSendRecord] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [DeviceId] INTEGER,
    [MsgId] INTEGER,
    [Status] Boolean,
    [ContentId] INTEGER,
    [Name] TEXT,
    [NavigateId] INTEGER,
    [Token] TEXT,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_AppVisitDetail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DeviceId] NVARCHAR(50),
    [DeviceType] INTEGER,
    [VisitCount] INTEGER default 0,
    [Year] INTEGER,
    [Month] INTEGER,
    [Day] TEXT,
    [DayCount] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_AppVisitTotall] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [YearMonth] DateTime,
    [AndroidTotall] INTEGER,
    [AndroidUsers] INTEGER,
    [IOSTotall] INTEGER,
    [IOSUsers] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_BPList] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Description] TEXT,
    [Order] INTEGER,
    [ParentId] INTEGER,
    [PowerName] TEXT,
    [Type] TEXT
);
CREATE TABLE IF NOT EXISTS [T_BPower] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BelongGroup] INTEGER DEFAULT -1,
    [BindId] INTEGER,
    [CarriageWayId] INTEGER,
    [GroupId] INTEGER,
    [IdType] TEXT,
    [ParentId] INTEGER,
    [PowerId] INTEGER,
    [Type] TEXT,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_CacheKeyValue] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Key] TEXT,
    [Value] TEXT
);
CREATE TABLE IF NOT EXISTS [T_CHECKOFHELP] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FIELD_NAME] TEXT,
    [name] TEXT,
    [SiteVersion] TEXT,
    [SPId] INTEGER,
    [TABLE_ITEM_NAME] TEXT,
    [TABLE_ITEM_VALUE] TEXT,
    [TABLE_OWNER_NAME] TEXT,
    [VALUE_TYPE] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ColumnsConfig] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AppColumnName] TEXT,
    [ColumnAliasName] TEXT,
    [ColumnEditType] TEXT,
    [ColumnId] INTEGER,
    [ColumnInitValue] TEXT,
    [ColumnLength] TEXT,
    [ColumnRadixPoint] TEXT,
    [DataType] INTEGER,
    [Description] TEXT,
    [DeviceP] TEXT,
    [DifferentiateTag] TEXT,
    [DisplayOrder] INTEGER,
    [Enabled] TEXT,
    [EnabledOriginal] TEXT,
    [IsMust] INTEGER,
    [IsReadOnly] INTEGER,
    [isShow] INTEGER,
    [MColumnName] TEXT,
    [name] TEXT,
    [NavigateId] INTEGER,
    [Option] TEXT,
    [PromptText] TEXT,
    [RelatedContent] TEXT,
    [RelatedType] TEXT,
    [Sex] TEXT,
    [ShowInList] TEXT,
    [ShowInListOriginal] TEXT,
    [TableId] INTEGER,
    [type] TEXT,
    [TypeId] INTEGER DEFAULT -1,
    [WeixinColumnName] TEXT
);
CREATE TABLE IF NOT EXISTS [T_EimsToHtml] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [TypeId] INTEGER,
    [ContentId] INTEGER,
    [NavigatePath] NVARCHAR(500),
    [TypePath] NVARCHAR(500),
    [ContentPath] NVARCHAR(500),
    [NavigateFileName] NVARCHAR(200),
    [TypeFileName] NVARCHAR(200),
    [ParameterSearch] NVARCHAR(1000),
    [RelativelyAspx] NVARCHAR(1000),
    [AbsoluteAspx] NVARCHAR(1000),
    [RelativelyHtml] NVARCHAR(1000),
    [AbsoluteHtml] NVARCHAR(1000),
    [RelativelyEimsHtml] NVARCHAR(1000),
    [AbsoluteEimsHtml] NVARCHAR(1000),
    [RelativelyAutoHtml] NVARCHAR(1000),
    [IsAspxToHtml] Boolean,
    [IsUserCreateHtml] Boolean,
    [LoadedCount] INTEGER,
    [ContentFileName] TEXT,
    [IsAutoCreateHtml] INTEGER,
    [IsCreateEimsHtml] INTEGER,
    [IsError] INTEGER,
    [IsReCreateEimsHtml] INTEGER,
    [IsReWriteUrl] INTEGER,
    [nTableName] TEXT,
    [option] TEXT,
    [ParentId] INTEGER,
    [SleepMillisecond] TEXT,
    [value] TEXT
);
CREATE TABLE IF NOT EXISTS [T_FileExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Files] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Address] TEXT,
    [AuthorName] TEXT,
    [ClientIp] TEXT,
    [Company] TEXT,
    [CompanyUrl] TEXT,
    [DateTime] DATETIME,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [DownloadCount] INTEGER,
    [Email] TEXT,
    [Fax] TEXT,
    [FileSize] TEXT,
    [FileType] TEXT,
    [FileUrl] NVARCHAR(200),
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [Introduce] TEXT,
    [IsAudited] INTEGER,
    [IsReply] INTEGER,
    [IsShowIp] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_Introduce] TEXT,
    [Mobile] TEXT,
    [MSN] TEXT,
    [Name] NVARCHAR(200),
    [order] INTEGER,
    [PostCode] TEXT,
    [ProductId] INTEGER,
    [ProductName] TEXT,
    [QQ] TEXT,
    [ReleVirtualType] NVARCHAR(100),
    [ReplyTime] DATETIME,
    [Sex] TEXT,
    [SourceFileUrl] NVARCHAR(50),
    [Telephone] TEXT,
    [Title] TEXT,
    [UpdateHTML] TEXT,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_FileTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_FileTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [isVisitStatistics] BOOLEAN,
    [App_DetailImage] NVARCHAR(50),
    [App_IndexImage] NVARCHAR(50),
    [AuditBrowsePage] TEXT,
    [BarColor] TEXT,
    [BarPosition] TEXT,
    [BarTransparent] TEXT,
    [BufferTime] DATETIME,
    [classid] INTEGER,
    [DefaultVolume] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [FileUrl] TEXT,
    [GlowColor] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IconColor] TEXT,
    [IndexImage] NVARCHAR(50),
    [Introduce] TEXT,
    [IsAutoPlay] INTEGER,
    [IsContinue] INTEGER,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [IsShowBar] INTEGER,
    [IsShowTime] DATETIME,
    [LastDevStatus] NVARCHAR(5),
    [LogoText] TEXT,
    [M_DetailImage] NVARCHAR(50),
    [M_IndexImage] NVARCHAR(50),
    [M_Introduce] TEXT,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [TextColor] TEXT,
    [vcastr_file] TEXT,
    [W_DetailImage] NVARCHAR(50),
    [W_IndexImage] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_FlashElement] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ProductId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_FlashNavigations] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [_rowId] INTEGER,
    [Access] TEXT,
    [alpha] TEXT,
    [AspxPath] TEXT,
    [AspxSize] TEXT,
    [AspxSpeed] TEXT,
    [AspxUrl] TEXT,
    [AudienceQuantity] TEXT,
    [BackgroundImageUrl] TEXT,
    [Color] TEXT,
    [ColumnAliasName] TEXT,
    [condition] TEXT,
    [count] INTEGER,
    [DataType] TEXT,
    [DateTime] DATETIME,
    [elementID] INTEGER,
    [fieldList] TEXT,
    [FieldSName] TEXT,
    [fileName] TEXT,
    [filePath] TEXT,
    [FontBold] TEXT,
    [FontItalic] TEXT,
    [FontName] TEXT,
    [FontSize] TEXT,
    [FontUnderscore] TEXT,
    [Height] TEXT,
    [HtmlPath] TEXT,
    [HtmlSize] TEXT,
    [HtmlSpeed] TEXT,
    [HtmlUrl] TEXT,
    [IsUrlRename] INTEGER,
    [Left] TEXT,
    [Level] INTEGER,
    [limitCount] INTEGER,
    [limitStart] TEXT,
    [LineSpace] TEXT,
    [LineSpacing] TEXT,
    [ListenQuantity] TEXT,
    [Name] TEXT,
    [navId] INTEGER,
    [NavigateId] INTEGER,
    [NewsQuantity] TEXT,
    [Option] TEXT,
    [order] INTEGER,
    [ParentIDList] TEXT,
    [ProductsQuantity] TEXT,
    [RequestQuantity] TEXT,
    [ShowDateTime] DATETIME,
    [ShowMaxLength] TEXT,
    [SiteId] INTEGER,
    [TableId] INTEGER,
    [tableType] TEXT,
    [Target] TEXT,
    [Text] TEXT,
    [Top] TEXT,
    [Type] TEXT,
    [TypeId] INTEGER,
    [Url] TEXT,
    [Value] TEXT,
    [Width] TEXT
);
CREATE TABLE IF NOT EXISTS [T_GroupPowers] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [GroupId] INTEGER,
    [powerId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_IOSPushDevices] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Token] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_JobExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER,
    [Description] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Jobs] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [DateTime] DateTime,
    [Name] NVARCHAR(200),
    [Number] NVARCHAR(50),
    [Address] NVARCHAR(500),
    [Age] NVARCHAR(50),
    [Content] NVARCHAR(4000),
    [IsAudited] Boolean,
    [isShow] Boolean,
    [Order] INTEGER,
    [ClientIp] TEXT,
    [ColumnEditType] TEXT,
    [Description] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [LastDevStatus] NVARCHAR(5),
    [ReleVirtualType] TEXT,
    [TypeId] INTEGER,
    [UpdateHTML] TEXT
);
CREATE TABLE IF NOT EXISTS [T_JobTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_JobTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [DateTime] DateTime,
    [Name] NVARCHAR(500),
    [ImageUrl] NVARCHAR(500),
    [Introduce] NVARCHAR(4000),
    [IsNavigation] Boolean,
    [isShow] Boolean,
    [Order] INTEGER,
    [App_DetailImage] NVARCHAR(50),
    [App_IndexImage] NVARCHAR(50),
    [AuditBrowsePage] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IndexImage] NVARCHAR(50),
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_DetailImage] NVARCHAR(50),
    [M_IndexImage] NVARCHAR(50),
    [W_DetailImage] NVARCHAR(50),
    [W_IndexImage] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_LinkExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_Links] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ClientIp] TEXT,
    [DateTime] DATETIME,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsAudited] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [Name] NVARCHAR(200),
    [NavigateId] INTEGER,
    [ReleVirtualType] NVARCHAR(100),
    [TypeId] INTEGER,
    [UpdateHTML] TEXT,
    [Url] NVARCHAR(200),
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_LinkTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_LinkTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [DateTime] DateTime,
    [Name] NVARCHAR(500),
    [ImageUrl] NVARCHAR(500),
    [Introduce] NVARCHAR(4000),
    [IsNavigation] Boolean,
    [isShow] Boolean,
    [Order] INTEGER,
    [AuditBrowsePage] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_NavigateExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Description] NVARCHAR(200),
    [DeviceType] TEXT,
    [IsInvokeLink] INTEGER,
    [IsManage] INTEGER,
    [IsShow] INTEGER,
    [isShow1] INTEGER,
    [LinkUrl] TEXT,
    [LinkUrl_Back] TEXT,
    [MasterId] INTEGER,
    [Name] TEXT,
    [Order] INTEGER,
    [ParentId] INTEGER,
    [ParentId_Back] TEXT,
    [Target] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_NavigatePlans] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [TableType] INTEGER,
    [ContentId] INTEGER,
    [WeekPlan] INTEGER,
    [MonthPlan] INTEGER,
    [DayPlan] DateTime,
    [Price1] Float,
    [Price2] Float,
    [Price3] Float,
    [YearPlan] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_NavigateRelation] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [TypeId] INTEGER,
    [ContentId] INTEGER,
    [RelaNavigateId] INTEGER,
    [RelaTypeId] INTEGER,
    [RelaContentId] INTEGER,
    [Order] INTEGER,
    [DayPlan] TEXT,
    [MonthPlan] TEXT,
    [Price1] TEXT,
    [Price2] TEXT,
    [Price3] TEXT,
    [TableType] TEXT,
    [WeekPlan] TEXT,
    [YearPlan] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Navigates] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [_IsShow] TEXT,
    [App_Description] NVARCHAR(200),
    [App_IsShow] TEXT,
    [App_Name] NVARCHAR(50),
    [BackgroundShow] TEXT,
    [ColumnAliasName] TEXT,
    [ColumnName] TEXT,
    [DetailPageUrl] NVARCHAR(200),
    [Device] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsAspxToHtml] INTEGER,
    [IsCreateEimsHtml] INTEGER,
    [IsError] INTEGER,
    [isShow] INTEGER,
    [IsUserCreateHtml] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_LinkUrl] NVARCHAR(50),
    [M_Order] INTEGER,
    [M_Target] NVARCHAR(50),
    [Name] TEXT,
    [NavigateId] INTEGER,
    [Order] INTEGER,
    [ParentId] INTEGER,
    [ParentIdList] TEXT,
    [RelatedContent] TEXT,
    [RelatedType] TEXT,
    [ReleTypeId] INTEGER,
    [RelUserGroup] NVARCHAR(60),
    [TableId] INTEGER,
    [TypeId] INTEGER,
    [TypeUrls] TEXT
);
CREATE TABLE IF NOT EXISTS [T_NavigateTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ContentTable] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [isSystem] INTEGER,
    [KeyTable] TEXT,
    [LastDevStatus] NVARCHAR(5),
    [Name] TEXT,
    [TypeTable] TEXT
);
CREATE TABLE IF NOT EXISTS [T_NewExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BigImageUrl] NVARCHAR(200),
    [ContentType] TEXT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [Identify] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] NVARCHAR(200),
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [SmallImageUrl] NVARCHAR(50),
    [TypeId] INTEGER,
    [Content] TEXT
);
CREATE TABLE IF NOT EXISTS [T_News] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [App_BigImageUrl] NVARCHAR(50),
    [App_Content] TEXT,
    [App_DetailImage] TEXT,
    [App_ImageUrl] NVARCHAR(50),
    [App_IndexImage] TEXT,
    [App_IsShow] TEXT,
    [Author] TEXT,
    [BigImageUrl] NVARCHAR(200),
    [ChargePrice] REAL,
    [ClickCount] INTEGER,
    [Content] TEXT,
    [CopyFrom] TEXT,
    [DateTime] DATETIME,
    [DetailImage] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] TEXT,
    [isAllowComments] INTEGER,
    [IsAudited] INTEGER,
    [isHot] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_BigImageUrl] NVARCHAR(50),
    [M_Content] TEXT,
    [M_DetailImage] TEXT,
    [M_IndexImage] TEXT,
    [NavigateId] INTEGER,
    [NewsId] INTEGER,
    [order] INTEGER,
    [ParentId] INTEGER,
    [ProductID] INTEGER,
    [ReleVirtualType] NVARCHAR(100),
    [Title] NVARCHAR(200),
    [ToUserId] INTEGER,
    [TypeId] INTEGER,
    [UpdateHTML] TEXT,
    [UserId] INTEGER,
    [W_DetailImage] TEXT,
    [W_IndexImage] TEXT,
    [WaterMarkConfig] NVARCHAR(500)
);
CREATE TABLE IF NOT EXISTS [T_NewsComments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AuditId] INTEGER,
    [AuditResult] NVARCHAR(200),
    [CommentStar] TEXT,
    [Content] TEXT,
    [DataType] TEXT,
    [DateTime] DATETIME,
    [Images] TEXT,
    [IsShow] INTEGER,
    [NavigateId] INTEGER,
    [NewsId] INTEGER,
    [NickName] TEXT,
    [OrderDetailId] INTEGER,
    [OrderId] INTEGER,
    [ParentId] INTEGER,
    [Quantity] TEXT,
    [ReplyContent] NVARCHAR(1000),
    [ReplyDateTime] DATETIME,
    [Status] INTEGER,
    [SupportCount] INTEGER,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_NewsTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsEnbaledUrl] INTEGER,
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_NewsTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [isVisitStatistics] BOOLEAN,
    [App_Content] TEXT,
    [App_ImageUrl] NVARCHAR(50),
    [App_Introduce] TEXT,
    [App_IsShow] TEXT,
    [App_Name] NVARCHAR(50),
    [AuditBrowsePage] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [Introduce] TEXT,
    [IsAllowAdvisory] INTEGER,
    [IsAllowComments] INTEGER,
    [IsAllowReplyAdvisory] INTEGER,
    [IsAllowReplyComments] INTEGER,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_Introduce] TEXT,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000)
);
CREATE TABLE IF NOT EXISTS [T_Options] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataManagerPws] TEXT,
    [MaxUploadFileSize] NVARCHAR(400),
    [Address] TEXT,
    [CompanyIntro] TEXT,
    [CompanyName] TEXT,
    [Description] TEXT,
    [Email] TEXT,
    [EmailCCTip] TEXT,
    [EmailHost] TEXT,
    [EmailPass] TEXT,
    [EmailSTMPHost] TEXT,
    [EmailUser] TEXT,
    [Fax] TEXT,
    [HiddenShortcutService] TEXT,
    [ICPNum] INTEGER,
    [IsAutoCreateHtml] INTEGER,
    [IsReadOnly] INTEGER,
    [IsReWriteUrl] INTEGER,
    [Keywords] TEXT,
    [LastBackDataTime] DATETIME,
    [Name] TEXT,
    [PostCode] TEXT,
    [ServiceEmail] NVARCHAR(50),
    [ServiceEmailPws] NVARCHAR(200),
    [ServiceEmailServer] NVARCHAR(50),
    [SiteName] TEXT,
    [SiteUrl] TEXT,
    [SleepMillisecond] TEXT,
    [SMSAccount] TEXT,
    [SMSCCTip] TEXT,
    [SMSPass] TEXT,
    [TableId] INTEGER,
    [Telephone] TEXT,
    [Title] TEXT,
    [Type] TEXT,
    [ManagerEmailChecked] BOOLEAN,
    [ManagerMobileChecked] BOOLEAN,
    [CanEditPageElement] NVARCHAR(50),
    [CanEditMobilePageElement] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_OrderDetails] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Amount] REAL,
    [ColumnName] TEXT,
    [DataVersion] TEXT,
    [F1] TEXT,
    [F10] TEXT,
    [F2] TEXT,
    [F3] TEXT,
    [F4] TEXT,
    [F5] TEXT,
    [F6] TEXT,
    [F7] TEXT,
    [F8] TEXT,
    [F9] TEXT,
    [Name] TEXT,
    [NavigateId] INTEGER,
    [Numbers] TEXT,
    [OrderNumber] TEXT,
    [Price] REAL,
    [ProductId] INTEGER,
    [ProductName] TEXT,
    [TypeId] INTEGER,
    [TypeTable] TEXT
);
CREATE TABLE IF NOT EXISTS [T_OrderExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [Remark] TEXT,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_Orders] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ActualTotalMoney] REAL,
    [Address] NVARCHAR(300),
    [AreaId] INTEGER,
    [AuditBrowsePage] TEXT,
    [CarriageCompanyId] INTEGER,
    [CarriageCost] REAL,
    [CarriageNo] TEXT,
    [CarriageWayId] INTEGER,
    [CityId] INTEGER,
    [ClientIp] TEXT,
    [Company] NVARCHAR(100),
    [CompanyUrl] TEXT,
    [CountryId] INTEGER,
    [CouponIDs] TEXT,
    [CouponToMoney] REAL,
    [DateTime] DATETIME,
    [DeliveryAddressId] INTEGER,
    [DeliveryTime] DATETIME,
    [DepartmentId] INTEGER,
    [Description] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceType] TEXT,
    [DeviceW] TEXT,
    [Email] NVARCHAR(50),
    [ExchageOrderId] INTEGER,
    [Fax] NVARCHAR(30),
    [GiftCouponIDs] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IntegralToMoney] REAL,
    [InvalidType] TEXT,
    [InvoiceTitle] TEXT,
    [IsAllowAdvisory] INTEGER,
    [IsAllowComments] INTEGER,
    [IsAllowReplyAdvisory] INTEGER,
    [IsAllowReplyComments] INTEGER,
    [IsAudited] INTEGER,
    [IsHide] INTEGER,
    [IsInvoice] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [IsRead] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [Mobile] NVARCHAR(20),
    [MSN] TEXT,
    [Name] NVARCHAR(200),
    [NavigateId] INTEGER,
    [order] INTEGER,
    [OrderNo] TEXT,
    [OrderNumber] NVARCHAR(50),
    [OrderType] TEXT,
    [ParentId] INTEGER,
    [ParentIDList] TEXT,
    [PayType] TEXT,
    [PostCode] TEXT,
    [PrintNum] INTEGER,
    [ProduceIntegral] INTEGER,
    [ProductNames] TEXT,
    [ProvinceId] INTEGER,
    [QQ] TEXT,
    [Receiver] TEXT,
    [ReceiveTime] DATETIME,
    [ReleVirtualType] NVARCHAR(100),
    [Status] INTEGER,
    [TaxInvoiceId] INTEGER,
    [Telephone] NVARCHAR(30),
    [TotalMoney] REAL,
    [TotalPrepaidAmount] REAL,
    [TotalWeight] REAL,
    [TypeId] INTEGER,
    [UpdateHTML] TEXT,
    [UseBanlance] TEXT,
    [UsedIntegral] INTEGER,
    [UseOnlineMoney] REAL,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_OrderTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_OrderTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [DateTime] DateTime,
    [Name] NVARCHAR(500),
    [ImageUrl] NVARCHAR(500),
    [Introduce] NVARCHAR(4000),
    [IsNavigation] Boolean,
    [isShow] Boolean,
    [Order] INTEGER,
    [App_DetailImage] NVARCHAR(50),
    [App_IndexImage] NVARCHAR(50),
    [AuditBrowsePage] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IndexImage] NVARCHAR(50),
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_DetailImage] NVARCHAR(50),
    [M_IndexImage] NVARCHAR(50),
    [W_DetailImage] NVARCHAR(50),
    [W_IndexImage] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_PowerList] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Description] TEXT,
    [GroupId] INTEGER,
    [ParentId] INTEGER,
    [PowerId] INTEGER,
    [powername] TEXT,
    [PreviewImage] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ProductComments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AuditId] INTEGER,
    [AuditResult] NVARCHAR(200),
    [CommentStar] TEXT,
    [Content] TEXT,
    [DataType] TEXT,
    [DateTime] DATETIME,
    [Images] NVARCHAR(400),
    [IsShow] INTEGER,
    [NewsId] INTEGER,
    [NickName] TEXT,
    [OrderDetailId] INTEGER,
    [OrderId] INTEGER,
    [ParentId] INTEGER,
    [ProductID] INTEGER,
    [ReplyContent] TEXT,
    [ReplyDateTime] DATETIME,
    [Status] INTEGER,
    [SupportCount] INTEGER,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_ProductExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BigImageUrl] NVARCHAR(200),
    [content] TEXT,
    [ContentType] TEXT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [FileUrl] TEXT,
    [Identify] TEXT,
    [IndexImage] NVARCHAR(50),
    [isHot] INTEGER,
    [isNew] INTEGER,
    [IsPush] INTEGER,
    [IsRecommend] INTEGER,
    [IsShow] INTEGER,
    [Keywords] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [ParentIDList] TEXT,
    [RelatedProductIds] TEXT,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [SmallImageUrl] NVARCHAR(200),
    [Type] TEXT,
    [TypeId] INTEGER,
    [Value] TEXT,
    [Video] TEXT,
    [Voice] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ProductMaster] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SPId] INTEGER,
    [MasterName] NVARCHAR(500),
    [cou] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [LastDevStatus] NVARCHAR(5),
    [Name] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Products] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ProductCode] NVARCHAR(200),
    [AliaName] NVARCHAR(500),
    [App_Accessories] TEXT,
    [App_BigImageUrl] NVARCHAR(50),
    [App_DetailImage] TEXT,
    [App_IndexImage] NVARCHAR(50),
    [App_Introduce] TEXT,
    [App_IsShow] TEXT,
    [App_Model] TEXT,
    [App_SmallImageUrl] NVARCHAR(50),
    [App_Spec] TEXT,
    [App_Uses] TEXT,
    [BigImageUrl] NVARCHAR(200),
    [CommentCount] INTEGER,
    [CouponMoney] REAL,
    [DateTime] DATETIME,
    [DetailImage] TEXT,
    [DetailPageUrl] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [DiscountTypeId] INTEGER,
    [DiscountWay] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IndexImage] NVARCHAR(50),
    [Integral] INTEGER,
    [Introduce] TEXT,
    [IsAudited] INTEGER,
    [isLowerPrices] INTEGER,
    [isShow] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [LowerPricesEndTime] DATETIME,
    [LowerPricesStartTime] DATETIME,
    [M_BigImageUrl] NVARCHAR(50),
    [M_DetailImage] TEXT,
    [M_IndexImage] NVARCHAR(50),
    [M_Introduce] TEXT,
    [M_SmallImageUrl] NVARCHAR(50),
    [MarketPrice] REAL,
    [MasterId] INTEGER,
    [MaxIntegralToMoney] REAL,
    [MemberPrice] REAL,
    [Model] TEXT,
    [MonthRecommend] TEXT,
    [Name] NVARCHAR(200),
    [NameTypeId] INTEGER,
    [NavigateId] INTEGER,
    [order] INTEGER,
    [OrderId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] TEXT,
    [PayInstalment] TEXT,
    [Price] REAL,
    [PropertyIds] NVARCHAR(100),
    [Quantity] TEXT,
    [RelatedImages] NVARCHAR(1000),
    [ReleVirtualType] NVARCHAR(100),
    [SaleCount] INTEGER,
    [setEncryption] TEXT,
    [SmallImageUrl] NVARCHAR(200),
    [Spec] TEXT,
    [SPId] INTEGER,
    [SwapIntegral] INTEGER,
    [TypeId] INTEGER,
    [Unit] TEXT,
    [UpdateHTML] TEXT,
    [UserGroupId] INTEGER,
    [UserId] INTEGER,
    [Valume] TEXT,
    [W_DetailImage] TEXT,
    [W_IndexImage] NVARCHAR(50),
    [WaterMarkConfig] NVARCHAR(500),
    [Weight] REAL,
    [BusinessId] INTEGER,
    [EditProperty] Boolean,
    [PrepaidAmount] FLOAT,
    [isRecommend] Boolean,
    [ProductProperty] Boolean,
    [CouponTypeId] NVARCHAR(200),
    [Status] INTEGER,
    [BindProducts] NVARCHAR(300),
    [RealTypeId] INTEGER,
    [PeriodOfValidity] DATETIME,
    [CustomerF1] NVARCHAR(100),
    [CustomerF2] NVARCHAR(100)
);
CREATE TABLE IF NOT EXISTS [T_ProductTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsEnbaledUrl] INTEGER,
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [TableId] INTEGER,
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ProductTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [isVisitStatistics] BOOLEAN,
    [App_DetailImage] NVARCHAR(50),
    [App_IndexImage] NVARCHAR(50),
    [AuditBrowsePage] NVARCHAR(200),
    [CoverContentDis] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [DiscountParentId] INTEGER,
    [DiscountTypeId] INTEGER,
    [GroupDisParentId] INTEGER,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IndexImage] NVARCHAR(50),
    [Introduce] TEXT,
    [IsAllowAdvisory] INTEGER,
    [IsAllowComments] INTEGER,
    [IsAllowReplyAdvisory] INTEGER,
    [IsAllowReplyComments] INTEGER,
    [IsContentShowDesc] INTEGER,
    [IsEncryption] INTEGER,
    [IsHide] INTEGER,
    [isMitOrder] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [isOpenDiscount] INTEGER,
    [IsOpenRemark] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_DetailImage] NVARCHAR(50),
    [M_IndexImage] NVARCHAR(50),
    [M_Introduce] TEXT,
    [MasterId] INTEGER,
    [MaxIntegralToMoney] REAL,
    [MemberPrice] REAL,
    [Name] NVARCHAR(200),
    [NameLevel] INTEGER DEFAULT 1,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [PayInstalment] NVARCHAR(200),
    [PropertyKeys] NVARCHAR(20),
    [Quantity] TEXT,
    [ScreeningKeys] NVARCHAR(20),
    [SetEncryption] TEXT,
    [ShowLevel] INTEGER,
    [SubInheritDis] TEXT,
    [TypeId] INTEGER,
    [UserId] INTEGER,
    [W_DetailImage] NVARCHAR(50),
    [W_IndexImage] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_PropertyKeys] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ParentId] INTEGER,
    [Name] NVARCHAR(50),
    [Status] INTEGER DEFAULT 0,
    [Type] INTEGER DEFAULT 1
);
CREATE TABLE IF NOT EXISTS [T_Propertys] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [MasterId] INTEGER,
    [PropertyId] INTEGER,
    [ParentPropertyId] INTEGER,
    [ParentId] INTEGER,
    [PropertyLabel] NVARCHAR(50),
    [Name] NVARCHAR(50),
    [PropertyImage] NVARCHAR(20),
    [ProductId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_QuestionnaireDetail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DateTime] TIMESTAMP,
    [NavigateId] INTEGER,
    [TypeId] INTEGER,
    [Name] NVARCHAR(50),
    [Score] INTEGER,
    [RelatedId] INTEGER,
    [ClientIp] NVARCHAR(50),
    [ParentId] INTEGER,
    [AnswerNo] NVARCHAR(20),
    [AnswerId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_QuestionnaireExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Questionnaires] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DateTime] TIMESTAMP,
    [TypeId] INTEGER,
    [Name] NVARCHAR(50),
    [Introduce] TEXT,
    [isShow] BOOLEAN,
    [Order] INTEGER,
    [Score] INTEGER,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsAudited] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [ParentId] INTEGER,
    [ReleVirtualType] NVARCHAR(100),
    [UpdateHTML] TEXT
);
CREATE TABLE IF NOT EXISTS [T_QuestionnaireTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(50),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(50),
    [MasterId] INTEGER,
    [Name] NVARCHAR(50),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] NVARCHAR(20),
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_QuestionnaireTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [Name] NVARCHAR(50),
    [Introduce] TEXT,
    [isShow] BOOLEAN,
    [Order] INTEGER,
    [LinkUrl] NVARCHAR(100),
    [ParentIdList] NVARCHAR(100),
    [ParentId] INTEGER,
    [Target] NVARCHAR(100),
    [MinNumbers] INTEGER,
    [MaxNumbers] INTEGER,
    [AnswerIds] NVARCHAR(20),
    [App_DetailImage] NVARCHAR(50),
    [App_IndexImage] NVARCHAR(50),
    [AuditBrowsePage] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IndexImage] NVARCHAR(50),
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [M_DetailImage] NVARCHAR(50),
    [M_IndexImage] NVARCHAR(50),
    [Score] TEXT,
    [TypeId] INTEGER,
    [W_DetailImage] NVARCHAR(50),
    [W_IndexImage] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_ReceiveList] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [TypeId] INTEGER,
    [Email] NVARCHAR(200),
    [Mobile] NVARCHAR(50),
    [isChk] Boolean,
    [IPTime] DateTime,
    [UserTime] DateTime,
    [isUnifyEmail] Boolean,
    [isSMS] Boolean,
    [isSystem] Boolean
);
CREATE TABLE IF NOT EXISTS [T_ResumeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER,
    [EduEx] TEXT,
    [WorkEx] TEXT,
    [SelfEvaluation] TEXT,
    [WorkIntention] TEXT
);
CREATE TABLE IF NOT EXISTS [T_Resumes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Address] NVARCHAR(300),
    [Age] TEXT,
    [Area] NVARCHAR(500),
    [ClientIp] TEXT,
    [DateTime] DATETIME,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [Education] TEXT,
    [Email] NVARCHAR(50),
    [ExpectedSalary] TEXT,
    [FileUrl] TEXT,
    [Gradution] TEXT,
    [Height] TEXT,
    [Household] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsAudited] INTEGER,
    [isMarry] INTEGER,
    [JobId] NVARCHAR(200),
    [LastDevStatus] NVARCHAR(5),
    [Mobile] NVARCHAR(20),
    [Name] NVARCHAR(200),
    [NativePlace] NVARCHAR(30),
    [PictureUrl] NVARCHAR(200),
    [PostCode] TEXT,
    [PresentSalary] TEXT,
    [Professional] TEXT,
    [ReleVirtualType] TEXT,
    [School] TEXT,
    [Sex] NVARCHAR(10),
    [Telephone] NVARCHAR(30),
    [TypeId] INTEGER,
    [UpdateHTML] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ResumeTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] NVARCHAR(200),
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(200),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT,
    [Introduce] TEXT
);
CREATE TABLE IF NOT EXISTS [T_ResumeTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [DateTime] DateTime,
    [Name] NVARCHAR(500),
    [ImageUrl] NVARCHAR(500),
    [Introduce] NVARCHAR(4000),
    [IsNavigation] Boolean,
    [isShow] Boolean,
    [Order] INTEGER,
    [AuditBrowsePage] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5)
);
CREATE TABLE IF NOT EXISTS [T_SeachCache] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AddDateTime] DATETIME,
    [BeginIndex] TEXT,
    [Condition] TEXT,
    [Count] INTEGER,
    [DeviceType] TEXT,
    [ExecutCount] INTEGER,
    [ExecutUseTime] DATETIME,
    [GroupBy] TEXT,
    [Identify] TEXT,
    [Order] INTEGER,
    [OrgCondition] TEXT,
    [PageSize] TEXT,
    [Result] TEXT,
    [State] TEXT,
    [TargetTableID] INTEGER,
    [Type] TEXT,
    [UpdateDateTime] DATETIME
);
CREATE TABLE IF NOT EXISTS [T_SeachCacheRelation] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [CacheID] INTEGER,
    [DeviceType] TEXT,
    [FieldID] INTEGER,
    [TableID] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_SearchPropertys] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ProductId] INTEGER,
    [PropertyValueId] INTEGER,
    [PropertyId] INTEGER,
    [MasterId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_SyncIndustryData] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Option] NVARCHAR(10),
    [Type] INTEGER,
    [NavigateId] INTEGER,
    [DataLine] NVARCHAR(500),
    [DataType] INTEGER,
    [Status] INTEGER default 0,
    [SyncFields] NVARCHAR(1000)
);
CREATE TABLE IF NOT EXISTS [T_SyncIndustryFiles] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [TableId] INTEGER,
    [FromDomain] NVARCHAR(100),
    [Image] NVARCHAR(100)
);
CREATE TABLE IF NOT EXISTS [T_SyncIndustryTask] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SyncDataId] NVARCHAR(50),
    [DateTime] DateTime,
    [Option] NVARCHAR(10),
    [Type] INTEGER,
    [NavigateId] INTEGER,
    [DataLine] NVARCHAR(500),
    [DataType] INTEGER,
    [IndustryId] INTEGER,
    [Status] INTEGER default 0,
    [Message] NVARCHAR(500),
    [SyncFields] NVARCHAR(1000)
);
CREATE TABLE IF NOT EXISTS [T_System_Areas] (
    [Id] INTEGER PRIMARY KEY NOT NULL,
    [Name] NVARCHAR(50),
    [Name_en] NVARCHAR(50),
    [City_Id] INTEGER,
    [Status] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_System_Citys] (
    [Id] INTEGER PRIMARY KEY NOT NULL,
    [Name] NVARCHAR(50),
    [Name_en] NVARCHAR(50),
    [Province_Id] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_System_Country] (
    [Id] INTEGER PRIMARY KEY,
    [Name] NVARCHAR(50),
    [Name_en] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_System_Provinces] (
    [Id] INTEGER PRIMARY KEY NOT NULL,
    [Name] NVARCHAR(50),
    [Name_en] NVARCHAR(50),
    [CountryId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_TableColumns] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AliaName] TEXT,
    [App_Accessories] TEXT,
    [App_Model] TEXT,
    [App_Spec] TEXT,
    [App_Uses] TEXT,
    [AppColumnName] NVARCHAR(50),
    [ColumnAliasName] TEXT,
    [ColumnEditType] TEXT,
    [ColumnInitValue] TEXT,
    [ColumnLength] TEXT,
    [ColumnName] TEXT,
    [ColumnRadixPoint] TEXT,
    [ColumnType] TEXT,
    [Config] TEXT,
    [ContentList] TEXT,
    [ContentWay] TEXT,
    [DataTextField] TEXT,
    [DataType] TEXT,
    [DataValueField] TEXT,
    [Description] TEXT,
    [DeviceP] TEXT,
    [DifferentiateTag] TEXT,
    [DisplayOrder] INTEGER,
    [EmailCCTip] TEXT,
    [False] TEXT,
    [IsMust] Boolean,
    [IsReadOnly] Boolean,
    [IsShow] Boolean,
    [IsShowButton] INTEGER,
    [isSystem] Boolean,
    [ItemText] TEXT,
    [ItemValue] TEXT,
    [ListWay] TEXT,
    [LogoAddr] TEXT,
    [M_Order] INTEGER,
    [MColumnName] NVARCHAR(50),
    [MultSelect] TEXT,
    [Name] TEXT,
    [NameTypeId] INTEGER,
    [NavID] INTEGER,
    [NavigateId] INTEGER,
    [Option] TEXT,
    [Order] INTEGER,
    [Other] TEXT,
    [PromptText] NVARCHAR(100),
    [RefreshPage] TEXT,
    [Relation] TEXT,
    [SaveFolder] TEXT,
    [SaveType] TEXT,
    [ShowInListOriginal] TEXT,
    [SleepMillisecond] TEXT,
    [SmallImageUrl] TEXT,
    [T_System_Citys] TEXT,
    [table_name] TEXT,
    [TableId] INTEGER,
    [TableName] TEXT,
    [tbl_name] TEXT,
    [true] TEXT,
    [Type] TEXT,
    [TypeIDList] TEXT,
    [UGroupIdList] TEXT,
    [WeixinColumnName] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_Tables] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AliasName] TEXT,
    [ColumnId] INTEGER,
    [ColumnName] TEXT,
    [Description] TEXT,
    [isDataBind] INTEGER,
    [isHot] INTEGER,
    [isSystem] INTEGER,
    [Name] TEXT,
    [ParentId] INTEGER,
    [TableId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_TempAppList] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [appname] TEXT,
    [createtime] DATETIME,
    [ownerid] INTEGER,
    [usercount] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_TempGroupUserList] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE IF NOT EXISTS [T_TempImpowerUser] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [address] TEXT,
    [company_name] TEXT,
    [default_identity] TEXT,
    [email] TEXT,
    [group_id] INTEGER,
    [group_name] TEXT,
    [id_card_number] TEXT,
    [impowerproduct] TEXT,
    [is_actived] INTEGER,
    [is_allow_design] INTEGER,
    [is_allow_edit_data] INTEGER,
    [is_allow_login] INTEGER,
    [is_online] INTEGER,
    [IsDeleted] INTEGER,
    [last_login_ip] TEXT,
    [last_login_time] DATETIME,
    [login_count] INTEGER,
    [mobile] TEXT,
    [MsgDirection] TEXT,
    [name] TEXT,
    [postcode] TEXT,
    [ReadUserId] INTEGER,
    [reality_name] TEXT,
    [register_time] DATETIME,
    [site_owner_id] INTEGER,
    [sitepower] TEXT,
    [soft_owner_id] INTEGER,
    [soft_type] TEXT,
    [soft_user_id] INTEGER,
    [softpower] TEXT,
    [telephone] TEXT
);
CREATE TABLE IF NOT EXISTS [T_TempIndustry] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsUse] INTEGER,
    [Name] TEXT,
    [Order] INTEGER,
    [Status] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_TempIPs] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Area] TEXT,
    [City] TEXT,
    [Province] TEXT
);
CREATE TABLE IF NOT EXISTS [T_TempProductType] (
    [Id] INTEGER PRIMARY KEY NOT NULL,
    [IndustryId] INTEGER,
    [Type] NVARCHAR(100)
);
CREATE TABLE IF NOT EXISTS [T_TempSiteUserGroup] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [create_date] DATETIME,
    [description] TEXT,
    [menber_counts] TEXT,
    [name] TEXT,
    [site_id] INTEGER,
    [site_name] TEXT,
    [user_id] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_UpgradeLog] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SiteVersion] NVARCHAR(32) NOT NULL COLLATE NOCASE,
    [ServerOS] NVARCHAR(64) COLLATE NOCASE,
    [ADate] TIMESTAMP,
    [Ex1] NVARCHAR(32) COLLATE NOCASE,
    [Ex2] NVARCHAR(128) COLLATE NOCASE,
    [Ex3] NVARCHAR(1024) COLLATE NOCASE
);
CREATE TABLE IF NOT EXISTS [T_UserComments] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [UserId] INTEGER,
    [DateTime] DateTime,
    [Content] text,
    [CommentUserId] INTEGER,
    [SupportCount] INTEGER,
    [CommentStar] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_UserGroup] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BackUGroupId] INTEGER,
    [Default] TEXT,
    [Description] TEXT,
    [DetailPage] NVARCHAR(150),
    [Discount] INTEGER,
    [GroupId] INTEGER,
    [ImageUrl] NVARCHAR(100),
    [Integral] INTEGER,
    [Name] NVARCHAR(50),
    [Order] INTEGER,
    [ParentId] INTEGER,
    [PriceField] NVARCHAR(20),
    [ShoppingMoney] REAL,
    [UserGroupId] INTEGER,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_UserInUGroup] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Default] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [GroupId] INTEGER,
    [LoginCount] INTEGER,
    [Name] TEXT,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [TypeId] INTEGER,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_Users] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Address] TEXT,
    [AlipayKey] NVARCHAR(100),
    [AreaId] INTEGER,
    [AutoLevelGroup] TEXT,
    [Balance] REAL,
    [BirthDay] TEXT,
    [CityId] INTEGER,
    [CompanyName] TEXT,
    [DateTime] DATETIME,
    [Email] TEXT,
    [FreezeMoney] REAL,
    [From] TEXT,
    [GroupId] INTEGER,
    [Image] NVARCHAR(500),
    [Integral] INTEGER,
    [Interest] NVARCHAR(500),
    [isCanLogin] INTEGER,
    [IsEmailValided] INTEGER,
    [IsMobileValided] INTEGER,
    [IsOnline] INTEGER,
    [LastActivityIp] TEXT,
    [LastActivityTime] DATETIME,
    [LastLoginIp] NVARCHAR(50),
    [LastLoginTime] DATETIME,
    [LoginCount] INTEGER,
    [Mobile] TEXT,
    [Name] NVARCHAR(50),
    [Password] TEXT,
    [PayPassword] NVARCHAR(100),
    [PostCode] TEXT,
    [ProvinceId] INTEGER,
    [QQ] TEXT,
    [QQKey] NVARCHAR(100),
    [RealityName] TEXT,
    [RegistFrom] TEXT,
    [Sex] TEXT,
    [ShoppingSumMoney] REAL,
    [SinaKey] NVARCHAR(100),
    [Status] INTEGER,
    [Telephone] TEXT,
    [Type] TEXT,
    [TypeId] INTEGER,
    [UserId] INTEGER,
    [Year] TEXT,
    [ProtectPwsQestion] NVARCHAR(1000),
    [SinaNo] NVARCHAR(30),
    [SouhuKey] NVARCHAR(100),
    [SouhuNo] NVARCHAR(30),
    [AlipayNo] NVARCHAR(30),
    [Profession] NVARCHAR(50),
    [Education] NVARCHAR(50),
    [Income] NVARCHAR(50),
    [VerifyStatus] INTEGER,
    [IsHot] Boolean,
    [IsRecommend] Boolean,
    [CommentStar] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_UsersLog] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserId] INTEGER,
    [DateTime] DateTime,
    [From] INTEGER,
    [Type] INTEGER,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_UserStatus] (
    [UserId] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [IsOnline] BOOLEAN,
    [LastActivityTime] TIMESTAMP,
    [LastActivityIp] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_VirtualColumns] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [TableId] INTEGER,
    [ColumnName] NVARCHAR(100),
    [ColumnAliasName] NVARCHAR(100),
    [ColumnType] NVARCHAR(50),
    [ColumnLength] INTEGER,
    [ColumnRadixPoint] INTEGER,
    [ColumnInitValue] NVARCHAR(4000),
    [ColumnEditType] NVARCHAR(50),
    [isSystem] Boolean,
    [isShow] Boolean,
    [IsMust] Boolean,
    [IsReadOnly] Boolean,
    [DisplayOrder] INTEGER,
    [Description] NVARCHAR(500),
    [Order] INTEGER,
    [DifferentiateTag] INTEGER,
    [AppColumnName] NVARCHAR(50),
    [DataType] TEXT,
    [MColumnName] NVARCHAR(50),
    [Name] TEXT,
    [Option] TEXT,
    [PromptText] NVARCHAR(100),
    [WeixinColumnName] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_VirtualExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DeviceType] TEXT,
    [IsPush] INTEGER,
    [IsShow] INTEGER,
    [Keywords] TEXT,
    [MasterId] INTEGER,
    [Order] INTEGER,
    [SeoDescription] TEXT,
    [SEOTitle] TEXT,
    [TypeId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_Virtuals] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [TypeId] INTEGER,
    [DateTime] DateTime,
    [IsAudited] INTEGER,
    [ReleVirtualType] NVARCHAR(100),
    [ReleId] INTEGER,
    [Price] Float,
    [ReferencePrice] NVARCHAR(20),
    [Discount] Float,
    [DiscountType] INTEGER,
    [Order] INTEGER,
    [IsShow] Boolean,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [LastDevStatus] NVARCHAR(5),
    [UpdateHTML] TEXT
);
CREATE TABLE IF NOT EXISTS [T_VirtualTypeExtends] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DataVersion] TEXT,
    [DetailImage] NVARCHAR(50),
    [DeviceType] TEXT,
    [ImageUrl] TEXT,
    [IndexImage] NVARCHAR(50),
    [IsNavigation] INTEGER,
    [IsShow] INTEGER,
    [LinkUrl] NVARCHAR(200),
    [MasterId] INTEGER,
    [Name] NVARCHAR(300),
    [Order] INTEGER,
    [SeoDescription] NVARCHAR(100),
    [SeoKeywords] NVARCHAR(100),
    [SeoTitle] NVARCHAR(100),
    [Target] TEXT
);
CREATE TABLE IF NOT EXISTS [T_VirtualTypes] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [NavigateId] INTEGER,
    [ParentId] INTEGER,
    [ParentIDList] NVARCHAR(2000),
    [DateTime] DateTime,
    [Name] NVARCHAR(500),
    [IsShow] Boolean,
    [ContentCount] INTEGER,
    [Order] INTEGER,
    [AuditBrowsePage] TEXT,
    [DeviceApp] TEXT,
    [DeviceM] TEXT,
    [DeviceP] TEXT,
    [DeviceW] TEXT,
    [HasChild] TEXT,
    [Hierarchy] TEXT,
    [HtmlFileName] TEXT,
    [HtmlSaveDirectory] TEXT,
    [IsHide] INTEGER,
    [IsMust] INTEGER,
    [isOpenChecked] INTEGER,
    [LastDevStatus] NVARCHAR(5),
    [ResetConfig] TEXT
);
CREATE TABLE IF NOT EXISTS [T_VisitCounts] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Year] INTEGER,
    [Month] INTEGER,
    [Day] INTEGER,
    [Page] INTEGER,
    [Count] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_VisitDetail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ClientIP] NVARCHAR(50),
    [ReferPage] NVARCHAR(200),
    [UrlParams] NVARCHAR(200),
    [Device] NVARCHAR(50),
    [ReferTime] DateTime
);
CREATE TABLE IF NOT EXISTS [T_Visits] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [DateTime] DateTime,
    [IP] NVARCHAR(50),
    [Page] INTEGER,
    [Params] NVARCHAR(200),
    [c] TEXT,
    [Day] TEXT,
    [Month] TEXT,
    [Year] TEXT
);
CREATE TABLE IF NOT EXISTS [T_VisitStatistics] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [UserName] VARCHAR(50),
    [DateTime] TIMESTAMP,
    [IP] VARCHAR(20),
    [Areas] VARCHAR(50),
    [Provinces] VARCHAR(50),
    [ResidenceTime] INTEGER,
    [NavigateId] INTEGER,
    [TypeId] INTEGER,
    [DataId] INTEGER,
    [Cookice] VARCHAR(50),
    [City] TEXT,
    [UserId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_VisitTotall] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Date] DateTime,
    [PcCount] INTEGER,
    [MobileCount] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_WXMaterial] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Title] NVARCHAR(200),
    [WXIdentify] NVARCHAR(50),
    [Type] INTEGER,
    [ThumbnailId] INTEGER,
    [FileName] NVARCHAR(50),
    [FileSize] NVARCHAR(50),
    [DetailUrl] NVARCHAR(200),
    [Description] Text,
    [ParentId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_WXMessage] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [WXUserId] INTEGER,
    [MsgType] INTEGER,
    [MsgDirection] INTEGER,
    [Title] NVARCHAR(100),
    [IsReply] Boolean,
    [ReplyUserId] INTEGER,
    [ReplyDateTime] DateTime,
    [ReadUserId] INTEGER,
    [ParentId] INTEGER,
    [TextContent] Text,
    [FileName] NVARCHAR(25),
    [FileSize] NVARCHAR(50),
    [WXIdentify] NVARCHAR(50),
    [DetailUrl] NVARCHAR(100),
    [ThumbnailUrl] NVARCHAR(100),
    [IsDeleted] Boolean default 0,
    [dataType] TEXT,
    [name] TEXT,
    [NavigateId] INTEGER,
    [option] TEXT
);
CREATE TABLE IF NOT EXISTS [T_WXTDimAttention] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [WXUserId] NVARCHAR(50),
    [TDimId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_WXThumbnail] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [ThumbnailIdentify] NVARCHAR(50),
    [FileName] NVARCHAR(50)
);
CREATE TABLE IF NOT EXISTS [T_WXTwoDimension] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [WXIdentify] NVARCHAR(50),
    [DateTime] DateTime,
    [Name] NVARCHAR(50),
    [CountryId] INTEGER,
    [ProvinceId] INTEGER,
    [CityId] INTEGER,
    [AreaId] INTEGER,
    [Type] INTEGER,
    [FileName] TEXT,
    [IsSystemData] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_WXUser] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT
);
CREATE TABLE IF NOT EXISTS [T_WXUserGroup] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [DateTime] DateTime,
    [Name] NVARCHAR(50),
    [WeiXinGroupId] INTEGER
);
CREATE TABLE IF NOT EXISTS [T_WXUsers] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Name] NVARCHAR(50),
    [OpenId] NVARCHAR(50),
    [GroupId] INTEGER,
    [DateTime] DateTime,
    [Sex] INTEGER,
    [CountryId] INTEGER,
    [ProvinceId] INTEGER,
    [CityId] INTEGER,
    [Image] NVARCHAR(100),
    [Status] INTEGER,
    [NoReadMessage] INTEGER,
    [ReadMessage] INTEGER,
    [Language] NVARCHAR(20),
    [UserFrom] INTEGER,
    [LastLocation] NVARCHAR(200)
);

-- ---------- views (SiteRefreshView) ----------
CREATE VIEW IF NOT EXISTS [VT_Products_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig] from T_ProductExtends as a,T_Products as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Products_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig] from T_ProductExtends as a,T_Products as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Products_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig] from T_ProductExtends as a,T_Products as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Products_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig] from T_ProductExtends as a,T_Products as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_News_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[Keywords],a.[ContentType],a.[Identify],a.[SmallImageUrl],a.[BigImageUrl],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Title],b.[Author],b.[CopyFrom],b.[ClickCount],b.[isHot],b.[isAllowComments],b.[UserId],b.[ToUserId],b.[WaterMarkConfig] from T_NewExtends as a,T_News as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_News_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[Keywords],a.[ContentType],a.[Identify],a.[SmallImageUrl],a.[BigImageUrl],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Title],b.[Author],b.[CopyFrom],b.[ClickCount],b.[isHot],b.[isAllowComments],b.[UserId],b.[ToUserId],b.[WaterMarkConfig] from T_NewExtends as a,T_News as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_News_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[Keywords],a.[ContentType],a.[Identify],a.[SmallImageUrl],a.[BigImageUrl],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Title],b.[Author],b.[CopyFrom],b.[ClickCount],b.[isHot],b.[isAllowComments],b.[UserId],b.[ToUserId],b.[WaterMarkConfig] from T_NewExtends as a,T_News as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_News_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[Keywords],a.[ContentType],a.[Identify],a.[SmallImageUrl],a.[BigImageUrl],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Title],b.[Author],b.[CopyFrom],b.[ClickCount],b.[isHot],b.[isAllowComments],b.[UserId],b.[ToUserId],b.[WaterMarkConfig] from T_NewExtends as a,T_News as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Links_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Url],b.[UserId] from T_LinkExtends as a,T_Links as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Links_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Url],b.[UserId] from T_LinkExtends as a,T_Links as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Links_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Url],b.[UserId] from T_LinkExtends as a,T_Links as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Links_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Url],b.[UserId] from T_LinkExtends as a,T_Links as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Jobs_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Number],b.[Address],b.[Age] from T_JobExtends as a,T_Jobs as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Jobs_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Number],b.[Address],b.[Age] from T_JobExtends as a,T_Jobs as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Jobs_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Number],b.[Address],b.[Age] from T_JobExtends as a,T_Jobs as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Jobs_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Number],b.[Address],b.[Age] from T_JobExtends as a,T_Jobs as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Orders_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[Remark],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[UserId],b.[OrderNumber],b.[Telephone],b.[Mobile],b.[Fax],b.[Company],b.[IsRead],b.[CompanyUrl],b.[Name],b.[Address],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[DeliveryTime],b.[ClientIp] from T_OrderExtends as a,T_Orders as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Orders_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[Remark],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[UserId],b.[OrderNumber],b.[Telephone],b.[Mobile],b.[Fax],b.[Company],b.[IsRead],b.[CompanyUrl],b.[Name],b.[Address],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[DeliveryTime],b.[ClientIp] from T_OrderExtends as a,T_Orders as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Orders_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[Remark],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[UserId],b.[OrderNumber],b.[Telephone],b.[Mobile],b.[Fax],b.[Company],b.[IsRead],b.[CompanyUrl],b.[Name],b.[Address],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[DeliveryTime],b.[ClientIp] from T_OrderExtends as a,T_Orders as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Orders_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[Remark],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[UserId],b.[OrderNumber],b.[Telephone],b.[Mobile],b.[Fax],b.[Company],b.[IsRead],b.[CompanyUrl],b.[Name],b.[Address],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[DeliveryTime],b.[ClientIp] from T_OrderExtends as a,T_Orders as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Advisorys_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[UserId],b.[ProductId],b.[ProductName],b.[AuthorName],b.[Sex],b.[Telephone],b.[Mobile],b.[Fax],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[Company],b.[CompanyUrl],b.[Address],b.[Title],b.[IsReply],b.[ReplyTime],b.[IsShowIp],b.[ClientIp],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp] from T_AdvisoryExtends as a,T_Advisorys as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Advisorys_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[UserId],b.[ProductId],b.[ProductName],b.[AuthorName],b.[Sex],b.[Telephone],b.[Mobile],b.[Fax],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[Company],b.[CompanyUrl],b.[Address],b.[Title],b.[IsReply],b.[ReplyTime],b.[IsShowIp],b.[ClientIp],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp] from T_AdvisoryExtends as a,T_Advisorys as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Advisorys_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[UserId],b.[ProductId],b.[ProductName],b.[AuthorName],b.[Sex],b.[Telephone],b.[Mobile],b.[Fax],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[Company],b.[CompanyUrl],b.[Address],b.[Title],b.[IsReply],b.[ReplyTime],b.[IsShowIp],b.[ClientIp],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp] from T_AdvisoryExtends as a,T_Advisorys as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Advisorys_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[UserId],b.[ProductId],b.[ProductName],b.[AuthorName],b.[Sex],b.[Telephone],b.[Mobile],b.[Fax],b.[Email],b.[PostCode],b.[MSN],b.[QQ],b.[Company],b.[CompanyUrl],b.[Address],b.[Title],b.[IsReply],b.[ReplyTime],b.[IsShowIp],b.[ClientIp],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp] from T_AdvisoryExtends as a,T_Advisorys as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Files_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[IndexImage],a.[DetailImage],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[FileType],b.[FileUrl],b.[DownloadCount],b.[FileSize],b.[SourceFileUrl] from T_FileExtends as a,T_Files as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Files_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[IndexImage],a.[DetailImage],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[FileType],b.[FileUrl],b.[DownloadCount],b.[FileSize],b.[SourceFileUrl] from T_FileExtends as a,T_Files as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Files_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[IndexImage],a.[DetailImage],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[FileType],b.[FileUrl],b.[DownloadCount],b.[FileSize],b.[SourceFileUrl] from T_FileExtends as a,T_Files as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Files_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[ImageUrl],a.[IndexImage],a.[DetailImage],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[FileType],b.[FileUrl],b.[DownloadCount],b.[FileSize],b.[SourceFileUrl] from T_FileExtends as a,T_Files as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Resumes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[JobId],b.[Name],b.[Sex],b.[isMarry],b.[Age],b.[Height],b.[School],b.[Education],b.[Professional],b.[Gradution],b.[Household],b.[Telephone],b.[Mobile],b.[Email],b.[Address],b.[PostCode],b.[PictureUrl],b.[PresentSalary],b.[ExpectedSalary],b.[FileUrl],b.[NativePlace],b.[Area],b.[ClientIp] from T_ResumeExtends as a,T_Resumes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Resumes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[JobId],b.[Name],b.[Sex],b.[isMarry],b.[Age],b.[Height],b.[School],b.[Education],b.[Professional],b.[Gradution],b.[Household],b.[Telephone],b.[Mobile],b.[Email],b.[Address],b.[PostCode],b.[PictureUrl],b.[PresentSalary],b.[ExpectedSalary],b.[FileUrl],b.[NativePlace],b.[Area],b.[ClientIp] from T_ResumeExtends as a,T_Resumes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Resumes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[JobId],b.[Name],b.[Sex],b.[isMarry],b.[Age],b.[Height],b.[School],b.[Education],b.[Professional],b.[Gradution],b.[Household],b.[Telephone],b.[Mobile],b.[Email],b.[Address],b.[PostCode],b.[PictureUrl],b.[PresentSalary],b.[ExpectedSalary],b.[FileUrl],b.[NativePlace],b.[Area],b.[ClientIp] from T_ResumeExtends as a,T_Resumes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Resumes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[JobId],b.[Name],b.[Sex],b.[isMarry],b.[Age],b.[Height],b.[School],b.[Education],b.[Professional],b.[Gradution],b.[Household],b.[Telephone],b.[Mobile],b.[Email],b.[Address],b.[PostCode],b.[PictureUrl],b.[PresentSalary],b.[ExpectedSalary],b.[FileUrl],b.[NativePlace],b.[Area],b.[ClientIp] from T_ResumeExtends as a,T_Resumes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Questionnaires_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Score] from T_QuestionnaireExtends as a,T_Questionnaires as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Questionnaires_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Score] from T_QuestionnaireExtends as a,T_Questionnaires as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Questionnaires_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Score] from T_QuestionnaireExtends as a,T_Questionnaires as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Questionnaires_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[Name],b.[Score] from T_QuestionnaireExtends as a,T_Questionnaires as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Virtuals_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ReleId],b.[Price],b.[ReferencePrice],b.[Discount],b.[DiscountType] from T_VirtualExtends as a,T_Virtuals as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Virtuals_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ReleId],b.[Price],b.[ReferencePrice],b.[Discount],b.[DiscountType] from T_VirtualExtends as a,T_Virtuals as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Virtuals_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ReleId],b.[Price],b.[ReferencePrice],b.[Discount],b.[DiscountType] from T_VirtualExtends as a,T_Virtuals as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Virtuals_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[SEOTitle],a.[Keywords],a.[SeoDescription],
b.[DateTime],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ReleId],b.[Price],b.[ReferencePrice],b.[Discount],b.[DiscountType] from T_VirtualExtends as a,T_Virtuals as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_MProducts_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig],c.ID as TPID
				from T_ProductMaster as c
				join T_Products as b on b.Id=c.SPID and b.DeviceP
				join T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=1;
CREATE VIEW IF NOT EXISTS [VT_MProducts_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig],c.ID as TPID
				from T_ProductMaster as c
				join T_Products as b on b.Id=c.SPID and b.DeviceM
				join T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=2;
CREATE VIEW IF NOT EXISTS [VT_MProducts_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig],c.ID as TPID
				from T_ProductMaster as c
				join T_Products as b on b.Id=c.SPID and b.DeviceW
				join T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=3;
CREATE VIEW IF NOT EXISTS [VT_MProducts_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[TypeId],a.[Order],a.[IsShow],a.[DataVersion],a.[IsPush],a.[IndexImage],a.[SmallImageUrl],a.[BigImageUrl],a.[RelatedProductIds],a.[FileUrl],a.[isHot],a.[isNew],a.[IsRecommend],a.[Video],a.[Voice],a.[Keywords],a.[ContentType],a.[Identify],a.[SEOTitle],a.[SeoDescription],
b.[DateTime],b.[IsAudited],b.[ReleVirtualType],b.[HtmlFileName],b.[UpdateHTML],b.[HtmlSaveDirectory],b.[LastDevStatus],b.[MasterId],b.[AliaName],b.[Name],b.[Price],b.[Valume],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[MarketPrice],b.[MemberPrice],b.[Unit],b.[Quantity],b.[Weight],b.[ProductCode],b.[RelatedImages],b.[Integral],b.[SwapIntegral],b.[CouponMoney],b.[DiscountTypeId],b.[isLowerPrices],b.[LowerPricesStartTime],b.[LowerPricesEndTime],b.[MaxIntegralToMoney],b.[SaleCount],b.[CommentCount],b.[MonthRecommend],b.[WaterMarkConfig],c.ID as TPID
				from T_ProductMaster as c
				join T_Products as b on b.Id=c.SPID and b.DeviceApp
				join T_ProductExtends as a on a.MasterId=b.Id and a.DeviceType=4;
CREATE VIEW IF NOT EXISTS [VT_ProductTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[IsEnbaledUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[isOpenDiscount],b.[ParentId],b.[ParentIDList],b.[DiscountParentId],b.[GroupDisParentId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[HasChild],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsAllowComments],b.[IsAllowReplyComments],b.[isEncryption],b.[SetEncryption],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsOpenRemark],b.[PropertyKeys],b.[ScreeningKeys],b.[MaxIntegralToMoney],b.[IsContentShowDesc],b.[CoverContentDis],b.[Hierarchy],b.[IsMust],b.[IsHide],b.[HtmlFileName],b.[HtmlSaveDirectory] from T_ProductTypeExtends as a,T_ProductTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_ProductTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[IsEnbaledUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[isOpenDiscount],b.[ParentId],b.[ParentIDList],b.[DiscountParentId],b.[GroupDisParentId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[HasChild],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsAllowComments],b.[IsAllowReplyComments],b.[isEncryption],b.[SetEncryption],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsOpenRemark],b.[PropertyKeys],b.[ScreeningKeys],b.[MaxIntegralToMoney],b.[IsContentShowDesc],b.[CoverContentDis],b.[Hierarchy],b.[IsMust],b.[IsHide],b.[HtmlFileName],b.[HtmlSaveDirectory] from T_ProductTypeExtends as a,T_ProductTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_ProductTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[IsEnbaledUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[isOpenDiscount],b.[ParentId],b.[ParentIDList],b.[DiscountParentId],b.[GroupDisParentId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[HasChild],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsAllowComments],b.[IsAllowReplyComments],b.[isEncryption],b.[SetEncryption],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsOpenRemark],b.[PropertyKeys],b.[ScreeningKeys],b.[MaxIntegralToMoney],b.[IsContentShowDesc],b.[CoverContentDis],b.[Hierarchy],b.[IsMust],b.[IsHide],b.[HtmlFileName],b.[HtmlSaveDirectory] from T_ProductTypeExtends as a,T_ProductTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_ProductTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[IsEnbaledUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[isOpenDiscount],b.[ParentId],b.[ParentIDList],b.[DiscountParentId],b.[GroupDisParentId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[HasChild],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsAllowComments],b.[IsAllowReplyComments],b.[isEncryption],b.[SetEncryption],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsOpenRemark],b.[PropertyKeys],b.[ScreeningKeys],b.[MaxIntegralToMoney],b.[IsContentShowDesc],b.[CoverContentDis],b.[Hierarchy],b.[IsMust],b.[IsHide],b.[HtmlFileName],b.[HtmlSaveDirectory] from T_ProductTypeExtends as a,T_ProductTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_AdvisoryTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_AdvisoryTypeExtends as a,T_AdvisoryTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_AdvisoryTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_AdvisoryTypeExtends as a,T_AdvisoryTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_AdvisoryTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_AdvisoryTypeExtends as a,T_AdvisoryTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_AdvisoryTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_AdvisoryTypeExtends as a,T_AdvisoryTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_FileTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_FileTypeExtends as a,T_FileTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_FileTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_FileTypeExtends as a,T_FileTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_FileTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_FileTypeExtends as a,T_FileTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_FileTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_FileTypeExtends as a,T_FileTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_JobTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_JobTypeExtends as a,T_JobTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_JobTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_JobTypeExtends as a,T_JobTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_JobTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_JobTypeExtends as a,T_JobTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_JobTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_JobTypeExtends as a,T_JobTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_LinkTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_LinkTypeExtends as a,T_LinkTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_LinkTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_LinkTypeExtends as a,T_LinkTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_LinkTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_LinkTypeExtends as a,T_LinkTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_LinkTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_LinkTypeExtends as a,T_LinkTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_OrderTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_OrderTypeExtends as a,T_OrderTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_OrderTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_OrderTypeExtends as a,T_OrderTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_OrderTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_OrderTypeExtends as a,T_OrderTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_OrderTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_OrderTypeExtends as a,T_OrderTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_NewsTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],a.[IsEnbaledUrl],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[IsAllowAdvisory],b.[IsAllowReplyAdvisory],b.[IsAllowComments],b.[IsAllowReplyComments] from T_NewsTypeExtends as a,T_NewsTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_QuestionnaireTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[LastDevStatus],b.[MinNumbers],b.[MaxNumbers],b.[AnswerIds],b.[Score] from T_QuestionnaireTypeExtends as a,T_QuestionnaireTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_QuestionnaireTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[LastDevStatus],b.[MinNumbers],b.[MaxNumbers],b.[AnswerIds],b.[Score] from T_QuestionnaireTypeExtends as a,T_QuestionnaireTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_QuestionnaireTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[LastDevStatus],b.[MinNumbers],b.[MaxNumbers],b.[AnswerIds],b.[Score] from T_QuestionnaireTypeExtends as a,T_QuestionnaireTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_QuestionnaireTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName],b.[LastDevStatus],b.[MinNumbers],b.[MaxNumbers],b.[AnswerIds],b.[Score] from T_QuestionnaireTypeExtends as a,T_QuestionnaireTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_ResumeTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_ResumeTypeExtends as a,T_ResumeTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_ResumeTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_ResumeTypeExtends as a,T_ResumeTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_ResumeTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_ResumeTypeExtends as a,T_ResumeTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_ResumeTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[Target],a.[LinkUrl],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_ResumeTypeExtends as a,T_ResumeTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_VirtualTypes_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[DateTime],b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_VirtualTypeExtends as a,T_VirtualTypes as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_VirtualTypes_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[DateTime],b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_VirtualTypeExtends as a,T_VirtualTypes as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_VirtualTypes_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[DateTime],b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_VirtualTypeExtends as a,T_VirtualTypes as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_VirtualTypes_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[ImageUrl],a.[IndexImage],a.[DetailImage],a.[Order],a.[IsShow],a.[IsNavigation],a.[SeoDescription],a.[SeoTitle],a.[SeoKeywords],a.[DataVersion],
b.[DateTime],b.[NavigateId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[LastDevStatus],b.[ParentId],b.[HasChild],b.[Hierarchy],b.[ParentIDList],b.[isOpenChecked],b.[AuditBrowsePage],b.[IsMust],b.[IsHide],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_VirtualTypeExtends as a,T_VirtualTypes as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VT_Navigates_1] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[IsManage],a.[Order],a.[LinkUrl],a.[IsInvokeLink],a.[Target],a.[IsShow],a.[isShow1],a.[Description],
b.[TypeID],b.[ParentId],b.[RelatedType],b.[RelatedContent],b.[ReleTypeId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[DetailPageUrl],b.[RelUserGroup],b.[TypeUrls],b.[LastDevStatus],b.[BackgroundShow],b.[IsAspxToHtml],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_NavigateExtends as a,T_Navigates as b where b.Id=a.MasterId and a.DeviceType=1 and b.DeviceP;
CREATE VIEW IF NOT EXISTS [VT_Navigates_2] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[IsManage],a.[Order],a.[LinkUrl],a.[IsInvokeLink],a.[Target],a.[IsShow],a.[isShow1],a.[Description],
b.[TypeID],b.[ParentId],b.[RelatedType],b.[RelatedContent],b.[ReleTypeId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[DetailPageUrl],b.[RelUserGroup],b.[TypeUrls],b.[LastDevStatus],b.[BackgroundShow],b.[IsAspxToHtml],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_NavigateExtends as a,T_Navigates as b where b.Id=a.MasterId and a.DeviceType=2 and b.DeviceM;
CREATE VIEW IF NOT EXISTS [VT_Navigates_3] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[IsManage],a.[Order],a.[LinkUrl],a.[IsInvokeLink],a.[Target],a.[IsShow],a.[isShow1],a.[Description],
b.[TypeID],b.[ParentId],b.[RelatedType],b.[RelatedContent],b.[ReleTypeId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[DetailPageUrl],b.[RelUserGroup],b.[TypeUrls],b.[LastDevStatus],b.[BackgroundShow],b.[IsAspxToHtml],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_NavigateExtends as a,T_Navigates as b where b.Id=a.MasterId and a.DeviceType=3 and b.DeviceW;
CREATE VIEW IF NOT EXISTS [VT_Navigates_4] AS select 
a.[Id] as ExtendId,a.[DeviceType],a.[MasterId] as Id,a.[Name],a.[IsManage],a.[Order],a.[LinkUrl],a.[IsInvokeLink],a.[Target],a.[IsShow],a.[isShow1],a.[Description],
b.[TypeID],b.[ParentId],b.[RelatedType],b.[RelatedContent],b.[ReleTypeId],b.[DeviceP],b.[DeviceM],b.[DeviceW],b.[DeviceApp],b.[DetailPageUrl],b.[RelUserGroup],b.[TypeUrls],b.[LastDevStatus],b.[BackgroundShow],b.[IsAspxToHtml],b.[HtmlSaveDirectory],b.[HtmlFileName] from T_NavigateExtends as a,T_Navigates as b where b.Id=a.MasterId and a.DeviceType=4 and b.DeviceApp;
CREATE VIEW IF NOT EXISTS [VF8_CarriageCost_1] AS select * 
                        from F8_CarriageCost a 
                        where a.ProvinceId>0 or (
                            select count(*) 
                            from F8_CarriageCost b 
                            where b.CarriageCompanyId=a.CarriageCompanyId)=1;
CREATE VIEW IF NOT EXISTS [VF8_CarriageCost] AS select 
                        a.*,
                        F8_CarriageCompany.Name as CarriageCompanyName,
                        F8_CarriageCompany.CostType as CostType,
                        F8_CarriageWay.Name as CarriageWayName,
                        case when F8_CarriageCompany.CostType=1 then '一口价' 
                            when F8_CarriageCompany.CostType=2 then '区域定价' end as CostTypeName,
                        case when F8_CarriageCompany.CostType=1 then 
                                (select Money 
                                from F8_CarriageCost 
                                where CarriageCompanyId=F8_CarriageCompany.Id and CountryId=T_System_Country.Id and ProvinceId=-1 and CityId=-1 and AreaId=-1)
                            when F8_CarriageCompany.CostType=2 then a.Money end as CostMoney,
                        T_System_Country.Name as CountryName,
                        T_System_Citys.Name as CityName,
                        T_System_Areas.Name as AreaName,
                        T_System_Provinces.Name as ProvinceName
                    from VF8_CarriageCost_1 as a
                    left outer join F8_CarriageCompany on a.CarriageCompanyId=F8_CarriageCompany.Id
                    left outer join F8_CarriageWay on F8_CarriageWay.Id=F8_CarriageCompany.CarriageWayId
                    left OUTER join T_System_Country on a.CountryId=T_System_Country.Id
                    left outer join T_System_Citys on a.CityId=T_System_Citys.Id
                    left outer join T_System_Areas on a.AreaId=T_System_Areas.Id
                    left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id;
-- The views that the code reads and SiteRefreshView does not build: the products of the PC data (the
-- device views' first, with the product columns it leaves out), the orders, their details (with the
-- product's columns that the cart and the reports read), the coupons (status names as
-- SitePublicEnum.CouponStatus) and the delivery addresses, with the names their virtual columns
-- (T_VirtualColumns of tables 33, 50 and 70) give.
CREATE VIEW IF NOT EXISTS [VT_Products] AS select a.*, e.[Introduce], b.[DetailImage], b.[DetailPageUrl], b.[DiscountWay], b.[Model], b.[NameTypeId], b.[NavigateId], b.[OrderId], b.[ParentId], b.[ParentIDList], b.[PayInstalment], b.[PropertyIds], b.[setEncryption], b.[Spec], b.[SPId], b.[UserGroupId], b.[UserId], b.[BusinessId], b.[EditProperty], b.[PrepaidAmount], b.[ProductProperty], b.[CouponTypeId], b.[Status], b.[BindProducts], b.[RealTypeId], b.[PeriodOfValidity], b.[CustomerF1], b.[CustomerF2]
    from VT_Products_1 as a join T_Products as b on b.Id=a.Id left join T_ProductExtends as e on e.Id=a.ExtendId;
CREATE VIEW IF NOT EXISTS [VF8_Orders] AS select a.*,
    (select sum(d.Quantity) from F8_OrderDetails as d where d.OrderId=a.Id) as Quantity,
    s.OrderStatus as OrderStatusName, s.FontStatus as OrderFrontStatusName,
    cc.Name as CarriageCompanyName, cc.CompanyUrl as CarriageCompanyUrl, cw.Name as CarriageWayName,
    co.Name as CountryName, p.Name as ProvincesName, c.Name as CityName, ar.Name as AreaName,
    u.Name as UserName, a.ReceiveTime as ConfirmDateTime,
    case a.DeviceType when 1 then 'PC' when 2 then '手机' when 3 then '微信' when 4 then 'APP' end as DeviceTypeName
    from F8_Orders as a
    left join F8_OrderStatus as s on s.Identify=a.Status
    left join F8_CarriageCompany as cc on cc.Id=a.CarriageCompanyId
    left join F8_CarriageWay as cw on cw.Id=a.CarriageWayId
    left join T_System_Country as co on co.Id=a.CountryId
    left join T_System_Provinces as p on p.Id=a.ProvinceId
    left join T_System_Citys as c on c.Id=a.CityId
    left join T_System_Areas as ar on ar.Id=a.AreaId
    left join T_Users as u on u.Id=a.UserId;
CREATE VIEW IF NOT EXISTS [VF8_OrderDetails] AS select a.*,
    o.[DateTime], o.UserId, o.OrderNo, p.TypeId as ProductTypeId, t.Name as TypeName, p.Quantity as StockQty,
    p.BusinessId, p.MarketPrice, p.NavigateId, p.NameTypeId, p.Unit, p.Price
    from F8_OrderDetails as a
    left join F8_Orders as o on o.Id=a.OrderId
    left join VT_Products as p on p.Id=a.ProductId
    left join T_ProductTypeExtends as t on t.MasterId=p.TypeId and t.DeviceType=1;
CREATE VIEW IF NOT EXISTS [VF8_Coupons] AS select a.*, t.Name as TypeName,
    case a.Status when 1 then '未使用' when 2 then '已发放' when 3 then '已使用' when 4 then '过期' when 5 then '作废'
        when 6 then '暂停' when 7 then '已删除' when 8 then '已结清' end as StatusName
    from F8_Coupons as a
    left join F8_CouponTypes as t on t.Id=a.TypeId;
CREATE VIEW IF NOT EXISTS [VF8_DeliveryAddress] AS select a.*,
    co.Name as CountryName, co.Name_en as CountryName_en, p.Name as ProvinceName, p.Name_en as ProvinceName_en,
    c.Name as CityName, c.Name_en as CityName_en, ar.Name as AreaName, ar.Name_en as AreaName_en
    from F8_DeliveryAddress as a
    left join T_System_Country as co on co.Id=a.CountryId
    left join T_System_Provinces as p on p.Id=a.ProvinceId
    left join T_System_Citys as c on c.Id=a.CityId
    left join T_System_Areas as ar on ar.Id=a.AreaId;
CREATE VIEW IF NOT EXISTS [VF8_Banks] AS select 
                        *,
                        case when Status=0 then '暂停' when Status=1 then '启用' end as StatusName 
                    from F8_Banks;
CREATE VIEW IF NOT EXISTS [VT_WXUsers] AS select 
                        a.*, 
                        case when a.Sex=0 then '未知' when a.Sex=1 then '男' when a.Sex=2 then '女' end as SexName,
                        T_System_Country.Name as CountryName,
                        T_System_Provinces.Name as ProvincesName,
                        T_System_Citys.Name as CityName 
                    FROM T_WXUsers as a 
                    left outer join T_System_Country on a.CountryId=T_System_Country.Id 
                    left outer join T_System_Provinces on a.ProvinceId=T_System_Provinces.Id 
                    left outer join T_System_Citys on a.CityId=T_System_Citys.Id;
CREATE VIEW IF NOT EXISTS [VT_WXMaterial] AS select 
	                a.*,
	                b.FileName as ThumbnailName
                from T_WXMaterial as a
                left join T_WXThumbnail as b on a.ThumbnailId = b.Id;
CREATE VIEW IF NOT EXISTS [V_Tables] AS select b.Name, a.ColumnName, a.ColumnAliasName, a.isShow
                from T_TableColumns as a
                inner join T_Tables as b on a.TableId = b.Id;
