using System; 

namespace Comm
{ 
    /// <summary>
    /// 调度任务接口
    /// </summary>
    public interface ISchedule
    {
        /// <summary>
        /// 执行时间
        /// </summary> 
        DateTime ExecutionTime
        {
            get;
            set;
        }

        /// <summary>
        /// 任务等待的时间间隔
        /// </summary>
        long DueTime
        {
            get;
        }

        /// <summary>
        /// 周期
        /// </summary>
        long Period
        {
            get;
        } 
    }
}
