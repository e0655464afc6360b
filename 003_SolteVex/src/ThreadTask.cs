namespace SolteVex
{
    /// <summary>
    /// 到达发布时间后生成静态页面的任务线程（PublicValue.threadTask）。
    /// 现有代码只声明它，没有调用它的成员。
    /// </summary>
    class ThreadTask
    {
    }
}
