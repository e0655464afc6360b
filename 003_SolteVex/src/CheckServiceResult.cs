/*
 * Lists the stages and outcomes that a service check can report.
 */
namespace SolteVex
{
    /// <summary>
    /// 服务检测结果（PublicValue.CheckResult）：检测前、检测中、成功、失败、未知
    /// </summary>
    public enum CheckServiceResult
    {
        CheckBefore,
        CheckIng,
        CheckSuccess,
        CheckFail,
        Unknow
    }
}
