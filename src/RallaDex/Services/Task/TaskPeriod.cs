namespace RallaDex.Services.Task
{
    /// <summary>
    /// 定时任务状态
    /// </summary>
    public enum TaskPeriod
    {
        /// <summary>
        /// 每天
        /// </summary>
        Day = 1,

        /// <summary>
        /// 每星期
        /// </summary>
        Week = 2,

        /// <summary>
        /// 每月
        /// </summary>
        Month = 3,
        
        /// <summary>
        /// 固定间隔周期
        /// </summary>
        Cycle = 4
    };
}
