/*
 * Runs a subclass's work on one background thread. Start sets the running flag and creates the
 * thread unless one is still alive. Run calls TaskWorkFunc in a loop, writes any exception to
 * TxtLogBuffer and carries on, then waits on an auto-reset event for Interval seconds. Stop clears
 * the flag and signals the event, so a waiting loop wakes at once and leaves after the current
 * call has finished.
 */
using System;
using System.Threading;

namespace Comm
{
    /// <summary>
    /// 工作线程基类：启动后立即执行一次任务，之后每隔Interval秒执行一次，直到停止
    /// </summary>
    public abstract class ThreadTaskBase
    {
        private Thread _thread;
        /// <summary>
        /// Stop signals this event to end the wait early. An AutoResetEvent resets itself after it
        /// releases one waiter.
        /// </summary>
        private readonly AutoResetEvent _wakeup = new AutoResetEvent(false);

        /// <summary>
        /// 执行间隔（秒）
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        public string TaskName { get; set; }

        /// <summary>
        /// 线程是否在运行
        /// </summary>
        public bool IsAlive { get; set; }

        protected ThreadTaskBase()
        {
            Interval = 60;
            TaskName = GetType().Name;
        }

        /// <summary>
        /// 线程任务
        /// </summary>
        protected abstract void TaskWorkFunc();

        /// <summary>
        /// 启动线程
        /// </summary>
        public void Start()
        {
            // The flag is set before the alive check. If Start is called while a stopping thread
            // is still in TaskWorkFunc, that thread sees true again and keeps looping, and no
            // second thread is created.
            IsAlive = true;
            if (_thread != null && _thread.IsAlive)
                return;
            _thread = new Thread(Run);
            _thread.IsBackground = true;
            _thread.Name = TaskName;
            _thread.Start();
        }

        private void Run()
        {
            while (IsAlive)
            {
                try
                {
                    TaskWorkFunc();
                }
                catch (Exception e)
                {
                    TxtLogBuffer.BufferObj.Write(TaskName + "执行出现异常", e.ToString());
                }
                // Checking again here lets a Stop made during TaskWorkFunc skip the wait. Math.Max
                // raises an Interval of 0 or less to one second, so Interval = 0 pauses 1 s
                // instead of looping without rest.
                if (IsAlive)
                    _wakeup.WaitOne(TimeSpan.FromSeconds(Math.Max(Interval, 1)));
            }
        }

        /// <summary>
        /// 停止线程，不等待间隔结束
        /// </summary>
        public virtual void Stop()
        {
            IsAlive = false;
            _wakeup.Set();
        }
    }
}
