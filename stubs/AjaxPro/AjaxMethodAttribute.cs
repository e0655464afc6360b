// Stand-in for AjaxPro.AjaxMethodAttribute (outside library, not served): marks a public method
// that the browser may call through AjaxHandler.
using System;

namespace AjaxPro
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AjaxMethodAttribute : Attribute
    {
    }
}
