/*
 * Declares a public class with no fields or methods beyond an empty constructor.
 */
namespace SolteVex.SystemForms.Methods
{
    /// <summary> 
    /// 数据转换接口
    /// </summary>    
    public class MethodDataTransfer
    {
        /// <summary>
        /// Creating an instance sets up no state.
        /// </summary>
        public MethodDataTransfer()
        {          

        }
    }
}
