using System;

namespace SolteVex.Site.Service.Base
{
    /// <summary>
    /// 类型代理方式
    /// </summary>
    public enum enumTypeProxy
    {
        /// <summary>
        /// 通过属性的 get 取值
        /// </summary>
        GetWay
    }

    /// <summary>
    /// 标记实体属性的取值方式
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class TypeProxyAttribute : Attribute
    {
        public TypeProxyAttribute(enumTypeProxy proxy)
        {
            Proxy = proxy;
        }

        public enumTypeProxy Proxy { get; private set; }
    }
}
