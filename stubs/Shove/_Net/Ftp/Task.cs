// Stand-in for the outside library Shove: Shove._Net.Ftp.Task, a queue of FTP transfer items run
// in the background, at most MaxRuningTaskNumber at a time.
using System.Collections.Generic;
using System.Threading;

namespace Shove._Net.Ftp
{
    public class Task
    {
        private readonly List<TaskItem> items = new List<TaskItem>();
        private int running = 0;

        /// <summary>
        /// How many items transfer at the same time.
        /// </summary>
        public int MaxRuningTaskNumber { get; set; }

        public Task()
        {
            MaxRuningTaskNumber = 1;
        }

        public int Count
        {
            get { lock (items) { return items.Count; } }
        }

        public TaskItem this[int index]
        {
            get { lock (items) { return items[index]; } }
        }

        public void Add(TaskItem item)
        {
            lock (items)
            {
                items.Add(item);
            }
            item.Owner = this;
            Schedule();
        }

        public void Remove(TaskItem item)
        {
            item.TransferInstruct = Instruct.Exit;
            lock (items)
            {
                items.Remove(item);
            }
        }

        /// <summary>
        /// Starts waiting items while fewer than MaxRuningTaskNumber run.
        /// </summary>
        internal void Schedule()
        {
            lock (items)
            {
                foreach (TaskItem item in items)
                {
                    if (running >= System.Math.Max(1, MaxRuningTaskNumber)) break;
                    if (!item.IsWaiting || item.TransferInstruct == Instruct.Exit) continue;
                    item.TransferStatus = Status.Using;
                    running++;
                    TaskItem current = item;
                    new Thread(delegate ()
                    {
                        current.Run();
                        lock (items) { running--; }
                        Schedule();
                    }) { IsBackground = true }.Start();
                }
            }
        }
    }
}
