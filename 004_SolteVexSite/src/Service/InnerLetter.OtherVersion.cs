/*
 * Models one inner letter (site message) stored in table F8_InnerLetter. The static Create
 * overloads either load a row by id through Factory or take a DataRow, and both paths end in
 * Init(DataRow), which fills the fields. The read state is worked out lazily from the newest
 * InnerLetterDetail row for the letter and then cached. Read and Reply append a new detail row
 * and, once the insert succeeds, overwrite that cached state. ReplyDetail lazily loads the reply
 * rows that ToJSON uses, and the optional User is needed by Read and released by Dispose.
 */
namespace SolteVex.Site.Service
{
	using System;
	using System.Data;
	using Shove;
	using Shove.DatabaseFactory;
	using SolteVex.Site.Business;
	using System.Text;
	using Shove._Web;
	using System.Collections.Generic;

public class InnerLetter : SolteVex.Site.Service.Base.Service, IDisposable{

	/// <summary>
	/// Column list passed to Factory.Open; Init(DataRow) reads each of these columns by name, so
	/// dropping one makes row loading throw.
	/// </summary>
	public static string[] QueryFields = {"Id", "SendTime", "Title", "Content", "ReceiveUser", "ReceiveGroupIds", "ReceiveUserIds", "SenderId", "IsSystem", "Sender"};
	#region Public 属性

	/// <summary>
	/// Starts as the construction time and is replaced by SendTime when a row is loaded.
	/// </summary>
	DateTime _CreateTime = DateTime.Now;
	public DateTime CreateTime
	{
		get {return _CreateTime;}
		set {_CreateTime = value;}
	}
	string _Title;
	public string Title
	{
		get {return _Title;}
		set {_Title = value;}
	}
	string _Content;
	public string Content
	{
		get {return _Content;}
		set {_Content = value;}
	}
	long _From;
	public long From
	{
		get {return _From;}
		set {_From = value;}
	}
	string _FromName;
	public string FromName
	{
		get {return _FromName;}
		set {_FromName = value;}
	}
	string _To;
	public string To
	{
		get {return _To;}
		set {_To = value;}
	}
	/// <summary>
	/// Set by Init: 1 for a user recipient list, 2 for a group list, 3 for the "system" receiver;
	/// stays 0 when the row has neither.
	/// </summary>
	int _ToType = 0;
	public int ToType
	{
		get {return _ToType;}
		set {_ToType = value;}
	}
	bool _IsSystem = false;
	public bool IsSystem
	{
		get {return _IsSystem;}
		set {_IsSystem = value;}
	}
	SitePublicEnum.InnerLetter _State = SitePublicEnum.InnerLetter.未阅读;
	/// <summary>
	/// Once true, State stops querying. Read and Reply always evaluate State before writing _State,
	/// so the flag is already set when they overwrite the cached value.
	/// </summary>
	bool _GetState = false;
	public SitePublicEnum.InnerLetter State
	{
		get
		{
			if(_GetState)
			{
				return _State;
			}
			//获取站内信状态
			string erMsg = string.Empty;
			InnerLetterDetailCollection details = InnerLetterDetailCollection.Create(m_User);
			// Detail rows for this letter are sorted by [DateTime] newest first and one is
			// requested, so the latest status wins.
			List<InnerLetterDetail> detailsall = details.ChildrensByObject("TitleId=" + ID, "[DateTime] desc", 0, 1, out erMsg);//查询第一条
			// A letter with no detail rows has never been touched and counts as 未阅读.
			if(detailsall.Count==0)
			{
				_State = SitePublicEnum.InnerLetter.未阅读;
			}
			else
			{
				_State = detailsall[0].Status;
			}
			_GetState = true;
			return _State;
		}
	}
	List<InnerLetterDetail> m_ReplyDetail;
	public List<InnerLetterDetail> ReplyDetail
	{
		get
		{
			// An unloaded or unsaved letter returns null here, not an empty list.
			if(ID<=0)
			{
				return null;
			}
			if(m_ReplyDetail != null)
			{
				return m_ReplyDetail;
			}

			m_ReplyDetail = new List<InnerLetterDetail>();
			string erMsg = string.Empty;
			// Only rows flagged IsReplay=1 are kept, and no sort order is given. The result is
			// cached in m_ReplyDetail for later calls.
			m_ReplyDetail =InnerLetterDetailCollection.Create().ChildrensByObject("TitleId=" + ID+" and IsReplay=1", "", 0, 0, out erMsg);
			return m_ReplyDetail;
		}
	}
	/// <summary>
	/// 析构函数
	/// </summary>
	~InnerLetter()
	{
	}
	/// <summary>
	/// Makes repeated Dispose calls no-ops after the first one.
	/// </summary>
	private bool isDispose;
	public void Dispose()
	{
		_Dispose();
		GC.SuppressFinalize(this);
	}
	private void _Dispose()
	{
		if(isDispose)
		{
			return;
		}
		m_User = null;
		isDispose = true;
	}	
	#endregion	

	#region 构造函数

	/// <summary>
	/// 实例化默认的构造函数
	/// </summary>
	protected InnerLetter() : this(-1){}
	/// <summary>
	/// Chains to id -1, which Init(long) ignores, giving an empty letter that still holds the user.
	/// </summary>
	protected InnerLetter(User user) : this(user, -1){}

	protected InnerLetter(long id)
	{
		TableName = "F8_InnerLetter";
		Init(id);
	}
	protected InnerLetter(DataRow rowInfo)
	{	
		TableName = "F8_InnerLetter";
		Init(rowInfo);
	}
	User m_User= null;
	protected InnerLetter(User user, long id)
	{
		TableName = "F8_InnerLetter";
		m_User = user;
		Init(id);
	}
	protected InnerLetter(User user, DataRow rowInfo)
	{
		TableName = "F8_InnerLetter";
		m_User = user;
		Init(rowInfo);
	}
		
	/// <summary>
	/// 用ID号初始化内置属性
	/// </summary>
	/// <param name="id">记录的ID号</param>
	void Init(long id)
	{
		// Non-positive ids, or a factory that cannot open, leave every field at its default.
		if(id <= 0) return;
		if(!OpenFactory(false)) return;
		DataTable table = null;
		try
		{
			table = Factory.Open(TableName, new Factory.FieldCollect(QueryFields), "Id=" + id, string.Empty, 0, 0);
		}
		catch(Exception exp)
		{
			CloseFactory(true);
			SitePublicFunction.RecordError(exp);
			return;
		}
		CloseFactory(false);
		
		// A missing row leaves ID unset, so callers can detect a failed load by checking ID.
		if(table == null || table.Rows.Count <= 0)
		{
			if(table != null) 
				table.Dispose();
			return;
		}
				
		Init(table.Rows[0]);
		table.Dispose();
	}
	void Init(DataRow rowInfo)
	{
		if(rowInfo == null) return;
		ID = _Convert.StrToLong(rowInfo["Id"].ToString(), 0);
		_Content = rowInfo["Content"].ToString();
		// An unparsable SendTime falls back to the current time.
		_CreateTime = _Convert.StrToDateTime(rowInfo["SendTime"].ToString(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		_Title = rowInfo["Title"].ToString();
        // Group ids take precedence over ReceiveUser; e.g. ReceiveGroupIds "3,5" with ReceiveUser
        // "system" gives ToType 2, From 0, To "3,5". If both columns are empty, From, To and
        // ToType keep their earlier values.
        if (!string.IsNullOrEmpty(rowInfo["ReceiveGroupIds"].ToString()))
        {
            _ToType = 2;
            _From = 0;
            _To = rowInfo["ReceiveGroupIds"].ToString();
        }
        else if (!string.IsNullOrEmpty(rowInfo["ReceiveUser"].ToString()))
        {
            // The literal "system" receiver takes From from SenderId (-1 if unparsable) and fixes
            // To to "0".
            if (rowInfo["ReceiveUser"].ToString() == "system")
            {
                _From = _Convert.StrToLong(rowInfo["SenderId"].ToString(), -1);
                _To = "0";
                _ToType = 3;
            }
            else
            {
                _From = 0;
                _To = rowInfo["ReceiveUserIds"].ToString();
                _ToType = 1;
            }
        }
		_IsSystem = _Convert.StrToBool(rowInfo["IsSystem"].ToString(),false);
		_FromName=rowInfo["Sender"].ToString();
	}
	#endregion
	
	#region 创建对象实例
	public static InnerLetter Create()
	{
		return new InnerLetter();
	}
	public static InnerLetter Create(User user)
	{
		return new InnerLetter(user);
	}
	public static InnerLetter Create(long id)
	{
		return new InnerLetter(id);
	}
	public static InnerLetter Create(User user,long id)
	{
		return new InnerLetter(user, id);
	}
	
	public static InnerLetter Create(DataRow rowInfo)
	{
		return new InnerLetter(rowInfo);
	}
	public static InnerLetter Create(User user, DataRow rowInfo)
	{
		return new InnerLetter(user, rowInfo);
	}

	#endregion

	public bool Read(out string erMsg)
	{
		erMsg = string.Empty;
		// A user is required because the new detail row records who read the letter.
		if(m_User==null)
		{
			erMsg = SitePublicFunction.BuildReturnMsg(10001);
			return false;
		}
		// Already read or deleted letters succeed without writing, so repeated calls add no
		// duplicate detail rows.
		if(this.State==SolteVex.Site.Business.SitePublicEnum.InnerLetter.已阅读 || this.State== SolteVex.Site.Business.SitePublicEnum.InnerLetter.已删除)
		{
			return true;
		}
		InnerLetterDetail detail = InnerLetterDetail.Create();
		detail.TitleId = ID;
		detail.Status = SolteVex.Site.Business.SitePublicEnum.InnerLetter.已阅读;
		detail.UserId = m_User.ID;
		InnerLetterDetailCollection details = InnerLetterDetailCollection.Create();
		// Add returns null on failure, and _State changes only after a successful insert, so the
		// cache matches stored data.
		if(details.Add(detail, out erMsg)==null)
		{
			return false;
		}
		this._State = SitePublicEnum.InnerLetter.已阅读;
		return true;
	}
	public bool Reply(string replyContent,out string erMsg)
	{
		erMsg = string.Empty;
		// System letters are rejected with a message rather than a code.
		if(this.IsSystem)
		{
			erMsg = "系统消息不能回复";
			return false;
		}
		// Only 已回复 and 已删除 short-circuit, so a letter already marked 已阅读 can still be replied to.
		if(this.State==SolteVex.Site.Business.SitePublicEnum.InnerLetter.已回复 || this.State== SolteVex.Site.Business.SitePublicEnum.InnerLetter.已删除)
		{
			return true;
		}
		InnerLetterDetail detail = InnerLetterDetail.Create();
		detail.TitleId = ID;
		detail.ReplyContent = replyContent;
		detail.Status = SolteVex.Site.Business.SitePublicEnum.InnerLetter.已回复;
		InnerLetterDetailCollection details = InnerLetterDetailCollection.Create();
		if(details.Add(detail, out erMsg)==null)
		{
			return false;
		}
		this._State = SitePublicEnum.InnerLetter.已回复;
		return true;
	}
	/// <summary>
	/// No validation is done; every update and add is accepted.
	/// </summary>
	public override bool VerifyUpdate(out string erMsg)
	{
		erMsg = string.Empty;
		return true;
	}

	public override bool VerifyAdd(out string erMsg)
	{
		erMsg = string.Empty;
		return true;
	}
    public string ToJSON()
    {
        StringBuilder json = new StringBuilder();
        // Builds a JavaScript object literal with unquoted keys and single-quoted values. Text
        // fields pass through JavaScriptStringEncode so embedded quotes cannot end a value early.
        json.Append("{Id:").Append(ID);
        json.Append(",Title:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Title)).Append("'");
        json.Append(",CreateTime:'").Append(CreateTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("'");
        json.Append(",Content:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(Content)).Append("'");
        json.Append(",From:'").Append(From).Append("'");
        json.Append(",FromName:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(FromName)).Append("'");
        json.Append(",To:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(To)).Append("'");
        // Only the first reply row is emitted, taken in whatever order the query returned. With no
        // replies, both fields are empty strings.
        if(ReplyDetail.Count>0)
        {
            json.Append(",ReplyTime:'").Append(ReplyDetail[0].DateTime).Append("'");
            json.Append(",ReplyContent:'").Append(System.Web.HttpUtility.JavaScriptStringEncode(ReplyDetail[0].ReplyContent)).Append("'");
        }
        else
        {
            json.Append(",ReplyTime:''");
            json.Append(",ReplyContent:''");
        }
        json.Append("}");
        return json.ToString();
    }
}
}
