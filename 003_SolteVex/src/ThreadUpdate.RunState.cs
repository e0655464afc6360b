namespace SolteVex
{
    partial class ThreadUpdate
    {
        /// <summary>
        /// RunState 的取值（0 停止，1 运行，2 下载新版本，3 已是最新版本，4 下载更新成功，5 下载更新失败）
        /// </summary>
        public enum enumRunState
        {
            Wait = 0,
            Runing = 1,
            Downloading = 2,
            Complete = 3,
            CompleteProcess = 4,
            Error = 5
        }
    }
}
