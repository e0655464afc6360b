// Stand-in for the outside library Shove: the states, directions and instructions of an FTP
// transfer task (Shove._Net.Ftp.Status, Direction, Instruct).
namespace Shove._Net.Ftp
{
    /// <summary>
    /// State of a transfer task.
    /// </summary>
    public enum Status
    {
        Wait,
        Waiting,
        Connecting,
        Using,
        Occupy,
        Transfering,
        Exist,
        Existed,
        Uploaded,
        Successful,
        Finished,
        /// <summary>the same state as Finished (read under both names)</summary>
        Finish = Finished,
        Failed,
        Cancel
    }

    /// <summary>
    /// Direction of a transfer task.
    /// </summary>
    public enum Direction
    {
        Up,
        Upload = Up,
        Down,
        Download = Down
    }

    /// <summary>
    /// What a task does when it is (re)started or when its remote file already exists.
    /// </summary>
    public enum Instruct
    {
        /// <summary>transfer the whole file, overwriting the target</summary>
        Continue,
        /// <summary>resume from the size the target already has</summary>
        Resum,
        /// <summary>stop the task</summary>
        Exit,
        ChokeDown,
        ChokeDownAppend,
        ChokeDownExiting,
        RECTIFY_TASK,
        RECTIFY_TASK_RESUME,
        RECTIFY_TASK_SKIP
    }
}
