public static partial class EIMS3_BUpdateTableSql
{
        /// <summary>
        /// Returns one SQL batch that adds localized message rows to F8_Language. Each row has a
        /// numeric code, a group label, IsCustom 0, and Chinese and English text. Each group uses
        /// its own code range: 10035–10086 for members, 20053–20061 for the cart, 30013–30018 for
        /// goods, 120003–120005 for in-site letters and 50013 for coupons. No statement checks
        /// whether its row already exists.
        /// </summary>
        public static string RecordsOfT_TableColumns400010 {
            // The getter caches nothing. Each read passes the same literal to
            // UpdateFactory.ConvertToOtherSQL and returns whatever that call produces.
            get {          
            // In this verbatim C# literal, a doubled single quote such as can''t is the SQL escape
            // for an apostrophe, not C# syntax, so an English text with an apostrophe must keep it
            // doubled. The closing UPDATE rewrites the Chinese text of code 10069, which is
            // inserted earlier in this same batch. It must stay after that INSERT: if moved ahead,
            // it would match no row and the earlier text would remain.
            return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10035,'会员',0,'留言类别不正确','Message type is not correct');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10036,'会员',0,'留言内容不能为空','Message content cannot be empty');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10037,'会员',0,'提交留言失败','Submit a message failure');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10038,'会员',0,'提交过于频繁，请稍后再提交','Submit too frequently, please submit the request again'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10039,'会员',0,'提交留言成功','Submit a message success');   

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10040,'会员',0,'无效的邮箱','Invalid email address');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10041,'会员',0,'无效的URL','Invalid URL');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10042,'会员',0,'无效的会员名称','No member information'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10043,'会员',0,'无效的电话号码','Invalid phone number');    

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10044,'会员',0,'不是当前用户的邮箱','Is not the users mailbox');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10045,'会员',0,'发送激活链接失败','Send activation link failure'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10046,'会员',0,'发送激活链接成功','Send activation link to success');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10047,'会员',0,'无效的发送邮件验证类型','Invalid send email authentication type'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10048,'会员',0,'无效的手机号码','Invalid mobile phone number');  
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10049,'会员',0,'不是当前用户的手机号','Is not the users mobile phone number');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10050,'会员',0,'无效的发送短信验证类型','Invalid authentication type send text messages');  

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10051,'会员',0,'验证码失效','Captcha failed');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10052,'会员',0,'验证码不匹配','Verification code does not match'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10053,'会员',0,'验证码已过期','Verification code has been expired');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10054,'会员',0,'获取验证码邮箱和验证邮箱不匹配','Get verification code inbox and validation does not match'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10055,'会员',0,'获取验证码手机和验证手机不匹配','Get verification code mobile phones and validation does not match');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10056,'会员',0,'该邮箱号已经被激活','This email has been activated');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10057,'会员',0,'邮箱验证成功','Email authentication is successful'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10058,'会员',0,'发送邮箱验证码失败','Send email verification code failed');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10059,'会员',0,'新邮箱不能与原邮箱一样','New email can''t with the original email'); 
   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10060,'会员',0,'该手机号已经被激活','The mobile phone number has been activated'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10061,'会员',0,'手机验证成功','Mobile phone proves successful'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10062,'会员',0,'邮箱不存在','Email does not exist');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10063,'会员',0,'新手机号不能与原手机号一样','The new phone number can not be with the original mobile phone number'); 

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10064,'会员',0,'验证码匹配成功','Verification code matching success');  
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10065,'会员',0,'手机不能为空','Mobile phone can not be empty'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10066,'会员',0,'邮箱不能为空','Email cannot be empty'); 

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10067,'会员',0,'请输入有效的旧密码','Please enter a valid old password'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10068,'会员',0,'请输入有效的新密码','Please enter a valid new password'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10069,'会员',0,'就密码不正确','The old password is not correct');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10070,'会员',0,'修改密码成功','Change the password successfully');  

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10071,'会员',0,'更新会员个人资料成功','Personal information successfully updated members'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10072,'会员',0,'更新会员个人资料失败','Update member profile failure'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10073,'会员',0,'请输入有效的原支付密码','Please enter a valid pay the original password');   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10074,'会员',0,'请输入有效的支付密码','Please enter a valid payment password');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10075,'会员',0,'原支付密码不匹配','Pay the password does not match the original');     
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10076,'会员',0,'设置支付密码成功','Set up to pay the password successfully');
   
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10077,'会员',0,'系统消息不能回复','System message not reply');    
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10078,'会员',0,'手机号码不存在','Mobile phone number does not exist');     
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10079,'会员',0,'此邮箱已绑定但未激活，立即激活','This email has been bound but inactive, to activate immediately');       
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10080,'会员',0,'此手机号已绑定但未激活，立即激活','This phone number has been binding but inactive, to activate immediately'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10081,'会员',0,'发送短信通知失败','Send SMS to fail');  
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10082,'会员',0,'激活连接不能为空','Activate the connection cannot be empty'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10083,'会员',0,'发送激活链接到邮箱失败','Send the activation link to email failure');  
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10084,'会员',0,'异常操作，获取第三方登录信息失败','Abnormal operation, failed to get third-party login information'); 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10085,'会员',0,'登录失败','Login failed');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (10086,'会员',0,'发送邮箱验证码失败','Send email verification code failed');              
 
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20053,'购物车',0,'收货人不能为空', 'The consignee can''t be empty');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20054,'购物车',0,'取消订单成功', 'Cancel the order successfully');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20055,'购物车',0,'确认收货成功', 'Confirm the goods successfully');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20056,'购物车',0,'该订单不是未付款订单', 'The order is not payment orders');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20057,'购物车',0,'订单支付方式只能是余额支付或在线支付', 'Order of payment can be to balance payment or online payment');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20058,'购物车',0,'无在线支付金额', 'There is no online payment amount');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20059,'购物车',0,'无效的购物详情', 'Invalid shopping details');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20060,'购物车',0,'无效的发票', 'Invalid invoice');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (20061,'购物车',0,'删除购物详情失败', 'Delete shopping failure for details');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30013,'商品',0,'该商品已被收藏','The goods have been collected');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30014,'商品',0,'商品收藏成功','Goods collection success');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30015,'商品',0,'删除收藏商品成功','Collect goods was removed successfully');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30016,'商品',0,'无已购买的商品','On the purchase of goods');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30017,'商品',0,'商品不存在或者已下架','The goods does not exist or has been pulled from the shelves');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (30018,'商品',0,'套餐商品无效','Package goods is invalid');

                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (120003,'站内信',0,'无效的站内信','Invalid letter');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (120004,'站内信',0,'站内信添加成功','Add station successfully');
                INSERT INTO F8_Language (Number,[Group],IsCustom,CH,EN) VALUES (120005,'站内信',0,'发送站内信失败','Send letter failure');

                INSERT INTO F8_Language ([Number],[Group],[IsCustom],[CH],[EN]) VALUES (50013,'优惠券',0,'激活优惠券成功','Activate the coupon');

                UPDATE F8_Language SET CH='旧密码不正确' where Number='10069';
                ");
            }
        }

         /// <summary>
         /// A second batch for the same update step that changes schema and metadata rather than
         /// message text. It adds a Status column to T_PropertyKeys and describes columns for
         /// tables 99 and 7 in T_TableColumns. It also adds option key SysValue_LastBackDataTime
         /// (Id 11204) with a NULL value and reworks T_VirtualColumns rows. Like the first batch,
         /// it uses fixed Ids and no existence checks.
         /// </summary>
         public static string RecordsOfT_TableColumns400010_1
        {
            // The DELETE removes the Cash virtual column of table 65 only. The INSERT after it
            // adds ProductNames to table 66 with a NULL edit type and DifferentiateTag 28, whereas
            // row 11150 uses 单行输入 and tag 0. As written, the text separates statements with
            // semicolons and contains no go; marker.
            get
            {
                // The order inside this script matters. The ALTER TABLE must come before the
                // T_TableColumns row that describes the new Status column (TableId 99, values 0
                // normal and 1 deleted). Its default of 0 gives existing rows the normal status.
                // The SleepMillisecond update changes only rows still at 0 and keeps any other
                // value. The edit-type update also matches the DateTime row inserted just above
                // it, which already uses the new text.
                return SolteVex.Site.Business.Navigate.Update.UpdateFactory.ConvertToOtherSQL(@"
                ALTER TABLE T_PropertyKeys ADD [Status] INTEGER default 0;
                INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (99, 'Status', '状态:', 'INTEGER', NULL, NULL, NULL, '单行输入', 1, 0, 0, 1, NULL, '0正常,1删除', 900,'Status','Status','Status');

                INSERT INTO F8_Options (Id,[Group],[Name],[Key],[Value],IsCanEdit,IsPassword,[Remark]) values (11204,'系统变量', '数据库最后备份时间', 'SysValue_LastBackDataTime', NULL, 1, 0, '系统变量');

				INSERT INTO T_TableColumns(TableId,ColumnName,ColumnAliasName,ColumnType,ColumnLength,ColumnRadixPoint,ColumnInitValue,ColumnEditType,isSystem,isShow,IsMust,IsReadOnly,DisplayOrder,Description,[Order],MColumnName,AppColumnName,WeixinColumnName) VALUES (7, 'DateTime', '添加时间:', 'DateTime', NULL, NULL, NULL, '日期输入', 1, 1, 0, 0, NULL, NULL, 900,'DateTime','DateTime','DateTime');

                update T_TableColumns set ColumnEditType='日期输入' where ColumnEditType='日期字段';

                update T_Options set SleepMillisecond=500 where SleepMillisecond=0;

                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength, ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11150, 36, 'StatusName', '充值状态:', 'NVARCHAR', 50, NULL, NULL,'单行输入', NULL, NULL, 0, NULL, NULL, NULL, 900, 0,'StatusName','StatusName','StatusName',NULL);

                 DELETE from T_VirtualColumns where tableid=65 and columnName='Cash';
                
                INSERT INTO T_VirtualColumns (Id, TableId, ColumnName, ColumnAliasName, ColumnType, ColumnLength,ColumnRadixPoint, ColumnInitValue, ColumnEditType, isSystem, isShow, IsMust, IsReadOnly, DisplayOrder, Description, [Order], DifferentiateTag,MColumnName,AppColumnName,WeixinColumnName,PromptText) VALUES (11151, 66, 'ProductNames', '商品名称:', 'NVARCHAR', 200, NULL, NULL,NULL, NULL, NULL, 0, NULL, NULL, NULL, 100, 28,'ProductNames','ProductNames','ProductNames',NULL);
            ");
            }
        }


    /// <summary>
    /// Runs a batch of SQL statements one by one on the given factory, splitting the batch at each
    /// go; marker. Each failure is handled inside the loop, so one bad statement does not stop the
    /// later ones and no SQL error reaches the caller. The method returns nothing that tells the
    /// caller whether any statement failed.
    /// </summary>
    public static void ExecuteNonQuery(Shove.DatabaseFactory.Factory factory, string batchSQL)
    {
        // Regex.Split with IgnoreCase splits on go;, GO; or Go; anywhere in the text, including
        // inside a quoted value or at the end of a longer word such as argo;. For example, "A; go;
        // B;" yields "A; " and " B;", and a trailing go; leaves an empty last piece. A null
        // batchSQL makes Regex.Split throw before any statement runs.
        string[] sqlArray = System.Text.RegularExpressions.Regex.Split(batchSQL, "go;", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        // Pieces run strictly in text order. This method opens no transaction around the loop, so
        // a failed piece does not undo pieces that already ran.
        foreach (string sql in sqlArray)
        {
            // Line breaks are deleted rather than replaced by spaces, which turns each piece into
            // one line. Tokens separated only by a line break would therefore join: "SELECT
            // 1\nFROM t" becomes "SELECT 1FROM t". The scripts above keep a space or indentation
            // after each break, which avoids this. A -- line comment would also swallow everything
            // after it once the breaks are gone.
            string temp = sql.Replace("\r", "").Replace("\n", "").Trim();

            // Skips pieces that are empty or whitespace only, such as the piece after a trailing
            // go; or between two adjacent markers.
            if (!string.IsNullOrEmpty(temp))
            {
                // The try wraps a single statement, so an exception affects only this piece and
                // the loop resumes with the next one.
                try
                {
                    factory.ExecuteNonQuery(temp);
                }
                catch (MySql.Data.MySqlClient.MySqlException mysqlEx)
                {
                    // A MySqlException whose Number is 11 is skipped without logging. Every other
                    // MySQL error is logged, and the loop still moves on.
                    if (mysqlEx.Number == 11)
                    {
                        // This continue only bypasses the logging call below. Nothing follows the
                        // try/catch in the loop body, so the next piece runs either way.
                        continue;
                    }
                    // The message is logged under the #UpdateFactory tag together with the
                    // exception. This MySQL catch must stay above the general one, because C#
                    // rejects a catch for a derived exception type placed after a catch for its
                    // base type.
                    SolteVex.Site.Log.RuntimeLog.Write.Error("#UpdateFactory 执行语句失败", mysqlEx);
                }
                catch (System.Exception ex)
                {
                    // Any other exception type is always logged with the same message. Unlike the
                    // MySQL branch, no error number is exempt, and execution continues with the
                    // next piece.
                    SolteVex.Site.Log.RuntimeLog.Write.Error("#UpdateFactory 执行语句失败", ex);
                }
            }
        }
        batchSQL = null;
        sqlArray = null;
    }
} 
