using System.Data;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// Wraps one XML document: it is built up for a request, or loaded from a reply and then
    /// queried by node path.
    /// </summary>
    class mcMessage
    {
        /// <summary>
        /// 解析Xml
        /// </summary>
        private mcXmlReader xml = new mcXmlReader();

        /// <summary>
        /// 发送消息的构造方法
        /// </summary>
        public mcMessage()
        {
        }

        /// <summary>
        /// 得到消息的构造方法
        /// </summary>
        /// <param name="baseStyle">解析的Xml</param>
        public mcMessage(string  baseStyle)
        {
            // A null reply leaves the reader empty rather than failing the constructor.
            if (baseStyle != null)
                xml.Loadxml(baseStyle);
        }

        /// <summary>
        /// 重新填入xml文将比如GetRequestString为发送而生,不能解析
        /// </summary>
        /// <param name="xmlStr">解析的新Xml</param>
        /// <returns>返回是否赋值ture:成功,false:失败</returns>
        public bool ReLoadxml(string xmlStr)
        {
            return xml.Loadxml(xmlStr);
        }

        /// <summary>
        /// 增加参数
        /// </summary>
        /// <param name="parentPath">xml的父节点,如果为根节点,则填""</param>
        /// <param name="parameterName">参数名称</param>
        /// <param name="parameterValue">参数值</param>
        /// <returns>返回添加是否成功</returns>
        public bool AddRequestParameter(string parentPath, string parameterName, string parameterValue)
        {
           return xml.AddChildNode(parentPath,parameterName, parameterValue);
        }

        /// <summary>
        /// 修改参数
        /// </summary>
        /// <param name="parameterPath">参数名称,全路径以/的形式</param>
        /// <param name="parameterValue">参数值</param>
        /// <returns>返回赋值是否成功ture:成功,false:失败</returns>
        public bool SetRequestParameterValue(string parameterPath, string parameterValue)
        {
           return xml.SetNodeValue(parameterPath, parameterValue);
        }

        /// <summary>
        /// 获取返回结果
        /// </summary>
        /// <param name="nodePath">节点的xml全路径</param>
        /// <returns>返回响应结果,例:如果返回操作成功，则返回success，否则返回Error或Warning</returns>
        public string GetReplyLabel(string nodePath)
        {
            return xml.GetNodeValue(nodePath, 0);
        }

        /// <summary>
        /// 获取整个XML
        /// </summary>
        /// <returns>返回xml内容</returns>
        public string GetXmlString()
        {
            return xml.GetString();
        }

        /// <summary>
        /// 得到子节点数
        /// </summary>
        /// <param name="path">节点全路径</param>
        /// <returns>返回子节点数量</returns>
        public int GetChildNodeCount(string path)
        {
            return xml.GetChildNodeCount(path);
        }

        /// <summary>
        /// 得到解析的值
        /// </summary>
        /// <param name="path">取得节点的路径值，默认取0位置</param>
        /// <param name="pos">取得节点的开始位置，默认取0位置</param>
        /// <returns>返回取得该内容</returns>
        public string GetNodeValue(string path,int pos=0)
        {
            return xml.GetNodeValue(path,pos);
        }
    }

 
  
}
