/*
 * Runs a job on a System.Threading.Timer and decides on each tick whether it may run now. Start
 * creates the timer, which calls Exec every Interval milliseconds on a pool thread. When
 * IsWaitFinish is set, Exec uses the timeFlag field as a lock so that ticks do not overlap. Each
 * allowed tick passes CanRunTask (the CanExecTask event, once per day for non-cycling tasks, date
 * range, month days or weekdays, then a daily time window), then raises BeforeExecTask, ExecTask
 * and AfterExecTask. Refusals raise JumpExecTask with a reason, and exceptions go to
 * ExecTaskException. Stop, Suspend and Resume control the timer, and Dispose resets most settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RallaDex.Services.Task
{
    /// <summary>
    /// 任务
    /// </summary>
    public class Task : IDisposable
    {
        /// <summary>
        /// Default name, also restored by Dispose.
        /// </summary>
        private string _taskName = "DNTaskName";
        private object _state;
        /// <summary>
        /// Milliseconds used as both the first delay and the period; it is read only when Start or
        /// Resume creates or changes the timer.
        /// </summary>
        private int _interVal = 200;
        /// <summary>
        /// Set for the duration of each Exec tick, including ticks that end up skipped.
        /// </summary>
        private bool _isRuning = false;
        private bool _isStart = false;
        /// <summary>
        /// When true, a tick that arrives while the previous one is still running is skipped
        /// instead of overlapping.
        /// </summary>
        private bool _isWaitFinish = true;
        /// <summary>
        /// Null until Start, and set back to null by Stop.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// 开始日期
        /// </summary>
        private DateTime _startDate = DateTime.MinValue;
        /// <summary>
        /// 结束日期
        /// </summary>
        private DateTime _endDate = DateTime.MaxValue;
        /// <summary>
        /// 开始时间
        /// </summary>    
        private string _startTime = "00:00:00";
        /// <summary>
        /// 结束时间
        /// </summary>
        private string _endTime = "23:59:59";
        /// <summary>
        /// 周期频次
        /// </summary>
        private TaskPeriod _taskPeriod = TaskPeriod.Cycle;
        /// <summary>
        /// 指定周
        /// </summary>
        private List<DayOfWeek> _week = new List<DayOfWeek>() { DayOfWeek.Sunday };
        /// <summary>
        /// 指定月
        /// </summary>   
        private List<DateTime> _taskMonthDate = new List<DateTime>() { Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01")) };


        /// <summary>
        /// 是否为轮询
        /// </summary>
        private bool _iscycle = true;

        /// <summary>
        /// 内部执行标识
        /// </summary>
        private bool _innerExeced = false;

        /// <summary>
        /// 内部执行日期
        /// </summary>
        private DateTime _innerDate = DateTime.MinValue;

        /// <summary>
        /// Only the name is set; all scheduling settings keep their field defaults.
        /// </summary>
        public Task(string taskName)
        {
            _taskName = taskName;
        }

        /// <summary>
        /// Chains to the name constructor, then stores an arbitrary object for event handlers to
        /// read through State.
        /// </summary>
        public Task(string taskName, object state)
            : this(taskName)
        {
            this._state = state;
        }

        /// <summary>
        /// 任务状态
        /// </summary>
        public object State { get { return _state; } set { _state = value; } }

        /// <summary>
        /// 任务名称
        /// </summary>
        public string TaskName
        {
            get
            {
                // Read-only after construction except through Dispose, which resets it.
                return this._taskName;
            }
        }

        /// <summary>
        /// 任务间隔
        /// </summary>
        public int Interval { get { return _interVal; } set { _interVal = value; } }

        /// <summary>
        /// 是否等待任务完成后再执行新的任务
        /// </summary>
        public bool IsWaitFinish { get { return this._isWaitFinish; } set { _isWaitFinish = value; } }

        /// <summary>
        /// 任务开始日期
        /// </summary>
        public DateTime StartDate
        {
            get { return this._startDate; }
            set { this._startDate = value; }
        }

        /// <summary>
        /// 任务停止日期
        /// </summary>
        public DateTime EndDate
        {
            // Compared with the full current date and time, so its time of day matters too.
            get { return this._endDate; }
            set { this._endDate = value; }
        }

        /// <summary>
        /// 任务开始时间
        /// </summary>
        public string StartTime
        {
            // Kept as text in HH:mm:ss form and parsed against today's date in CanRunTask.
            get { return this._startTime; }
            set { this._startTime = value; }
        }

        /// <summary>
        /// 任务停止时间
        /// </summary>
        public string EndTime
        {
            get { return this._endTime; }
            set { this._endTime = value; }
        }

        /// <summary>
        /// 任务频次
        /// </summary>
        public TaskPeriod TaskPeriod { get { return this._taskPeriod; } set { this._taskPeriod = value; } }

        /// <summary>
        /// 指定周
        /// </summary>
        public List<DayOfWeek> TaskWeek { get { return this._week; } set { _week = value; } }

        /// <summary>
        /// 指定月
        /// </summary>
        public List<DateTime> TaskMonthDate { get { return this._taskMonthDate; } set { this._taskMonthDate = value; } }

        /// <summary>
        /// 是否为轮询
        /// </summary>
        public bool IsCycle { get { return this._iscycle; } set { this._iscycle = value; } }

        /// <summary>
        /// 是否在执行中
        /// </summary>
        public bool IsRuning { get { return this._isRuning; } protected set { this._isRuning = value; } }

        /// <summary>
        /// 是否开始任务
        /// </summary>
        public bool IsStart { get { return this._isStart; } protected set { _isStart = value; } }

        /// <summary>
        /// 当前任务使用的Timer
        /// </summary>
        protected Timer Timer { get { return this._timer; } }

        /// <summary>
        /// 检测是否允许执行任务事件
        /// 设置e.IsCancel = true时取消此任务
        /// </summary>
        public event EventHandler<TaskEventDataArg> CanExecTask;

        /// <summary>
        /// 执行任务事件
        /// </summary>
        public event EventHandler<TaskEventDataArg> ExecTask;

        /// <summary>
        /// 跳过本次任务事件
        /// 不影响轮询,原因保存在e.Result中
        /// </summary>
        public event EventHandler<TaskEventDataArg> JumpExecTask;

        /// <summary>
        /// 开始任务事件
        /// </summary>
        public event EventHandler<TaskEventDataArg> StartTask;

        /// <summary>
        /// 停止任务执行事件
        /// </summary>
        public event EventHandler<TaskEventDataArg> StopTask;

        /// <summary>
        /// 执行任务前事件
        /// 设置e.IsCancel = true在此次任务中止
        /// </summary>
        public event EventHandler<TaskEventDataArg> BeforeExecTask;

        /// <summary>
        /// 执行之后事件
        /// </summary>
        public event EventHandler<TaskEventDataArg> AfterExecTask;

        /// <summary>
        /// 执行异常事件
        /// 设置e.IsCancel = true时抛出异常
        /// </summary>
        public event EventHandler<TaskExceptionDataArg> ExecTaskException; 
        #region Event


        /// <summary>
        /// 执行异常事件 e.IsCancel = true时抛出异常
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        protected virtual bool OnExecTaskException(Exception ex)
        {
            // All handlers share one argument object, so the IsCancel value left after the last
            // handler decides the result.
            if (this.ExecTaskException != null)
            {
                TaskExceptionDataArg arg = new TaskExceptionDataArg();
                arg.ExceptionObject = ex;
                arg.TaskObject = this;
                arg.IsCancel = false;
                this.ExecTaskException(this, arg);
                // True means the exception is swallowed; a handler setting IsCancel to true makes
                // this false, and Exec then rethrows.
                return !arg.IsCancel;
            }
            // With no handler, exceptions are swallowed and the timer keeps ticking.
            return true;
        }

        /// <summary>
        /// 检测是否允许执行任务事件
        /// 设置e.IsCancel = true时取消此任务
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnCanExecTask()
        {
            // A handler setting IsCancel to true makes this false, and CanRunTask turns that into
            // a skip with a reason.
            if (this.CanExecTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.CanExecTask(this, arg);
                return !arg.IsCancel;
            }
            return true;
        }

        /// <summary>
        /// 执行任务前事件
        /// 设置e.IsCancel = true在此次任务中止
        /// </summary>
        /// <returns></returns>
        protected virtual bool OnBeforeExecTask()
        {
            // Cancelling here stops only the current tick, with no JumpExecTask event.
            if (this.BeforeExecTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.BeforeExecTask(this, arg);
                return !arg.IsCancel;
            }
            return true;
        }

        /// <summary>
        /// 开始任务事件
        /// </summary>
        protected virtual void OnStartTask()
        {
            if (this.StartTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.StartTask(this, arg);
            }
        }

        /// <summary>
        /// 停止任务执行事件
        /// </summary>
        protected virtual void OnStopTask()
        {
            if (this.StopTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.StopTask(this, arg);
            }
        }

        /// <summary>
        /// 执行之后事件
        /// </summary>
        protected virtual void OnAfterExecTask()
        {
            if (this.AfterExecTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.AfterExecTask(this, arg);
            }
        }

        /// <summary>
        /// 执行任务
        /// </summary>
        protected virtual void OnExecTask()
        {
            // The actual work runs in these handlers on the timer thread; their exceptions reach
            // Exec's catch block.
            if (this.ExecTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                this.ExecTask(this, arg);
            }
        }

        /// <summary>
        /// 跳过本次任务事件
        /// </summary>
        /// <param name="reason">原因</param>
        protected virtual void OnJumpExecTask(string reason)
        {
            if (this.JumpExecTask != null)
            {
                TaskEventDataArg arg = new TaskEventDataArg();
                arg.IsCancel = false;
                // Carries the reason text from CanRunTask, or the overlap message from Exec.
                arg.Result = reason;
                this.JumpExecTask(this, arg);
            }
        }
        #endregion
        #region 基本操作
        /// <summary>
        /// 开启任务
        /// </summary>
        protected internal virtual void Start()
        {
            // Calling Start again while it is already started does nothing, so one instance never
            // gets two timers.
            if (this.IsStart == false)
            {
                if (this._timer != null)
                {
                    this._timer.Dispose();
                    this._timer = null;
                }
                // The first tick comes after one Interval, not immediately, and later ticks follow
                // every Interval.
                this._timer = new Timer(this.Exec, this, this.Interval, this.Interval);
                this.IsStart = true;
                OnStartTask();
            }
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        protected internal virtual void Stop()
        {
            // Cleared first so that ticks already queued return at the check at the top of Exec.
            this.IsStart = false;

            //停止任务清除重置以便重新开启任务
            this._innerExeced = false;
            // For example, a non-cycling task that ran at 09:00, then was stopped and restarted at
            // 10:00 the same day, runs again.
            this._innerDate = DateTime.MinValue;

            if (this._timer != null)
            {
                // Timer.Dispose does not wait, so an Exec call already in progress finishes on its
                // own thread.
                this._timer.Dispose();
                this._timer = null; //释放定时器资源
                // Raised only when a timer existed, so stopping a task that was never started
                // raises nothing.
                OnStopTask();
                GC.Collect();
            }
        }

        /// <summary>
        /// Change(-1, -1) stops further ticks but leaves IsStart true and the timer alive for
        /// Resume.
        /// </summary>
        protected internal virtual void Suspend()
        {
            if (this._timer != null)
            {
                this._timer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Uses the current Interval, so a change made while suspended takes effect here; the next
        /// tick comes one Interval later.
        /// </summary>
        protected internal virtual void Resume()
        {
            if (this._timer != null)
            {
                this._timer.Change(this.Interval, this.Interval);
            }
        }
        #endregion

        #region 定时执行任务

        protected virtual void Exec(Object state)
        {
            // Catches ticks that were already queued when Stop ran.
            if (this.IsStart == false)
            {
                return;
            }
            // Exchange returns the old flag, so 0 means no tick is running and this one claims it
            // by writing 1; with IsWaitFinish false the flag is not tested and ticks may overlap.
            if (this.IsWaitFinish == false || Interlocked.Exchange(ref timeFlag, 1) == 0)
            {
                try
                {
                    IsRuning = true;
                    String result = "";
                    if (!this.CanRunTask(out result))
                    {
                        OnJumpExecTask(result);
                        // The return still goes through finally, which releases the flag.
                        return;
                    }
                    //执行任务
                    if (!this.OnBeforeExecTask())
                    {
                        // The once-per-day marker is not set, so a cancelled non-cycling task
                        // tries again on the next tick.
                        return;
                    }
                    //内部执行
                    this._innerExeced = true;
                    // Recorded before ExecTask, so a run that throws still counts as the day's run
                    // for a non-cycling task.
                    this._innerDate = DateTime.Now;

                    OnExecTask();
                    // Skipped when ExecTask throws, since control jumps to the catch block.
                    OnAfterExecTask();
                }
                catch (Exception ex)
                {
                    //执行错误
                    if (this.OnExecTaskException(ex) == false)
                    {
                        // An exception leaving a timer callback is unhandled on a pool thread,
                        // which ends the process.
                        throw ex;
                    }
                }
                finally
                {
                    // Reset on every path, including skips and exceptions, so the next tick can
                    // claim the flag.
                    Interlocked.Exchange(ref timeFlag, 0);
                    IsRuning = false;
                }
            }
            else
            {
                //跳过本次任务
                OnJumpExecTask("Pre Task in Execing");
            }
        }

        /// <summary>
        /// 是否可执行任务
        /// </summary>
        /// <returns></returns>
        protected virtual bool CanRunTask(out string result)
        {
            result = "";
            if (!this.OnCanExecTask())
            {
                // Checked first, so a veto from a handler wins over every schedule rule below.
                result = "OnCanExecTask Can't ExecTask";
                return false;
            }
            if (this._innerExeced)
            {
                // Despite its name, this holds the current time and is compared with the last
                // run's date.
                DateTime preExecDate = DateTime.Now;
                //如果只执行一次，判断一次执行后的日期跟当前日期比是否一致
                //不同就是下一天了
                if (preExecDate.ToString("yyyy-MM-dd") == this._innerDate.ToString("yyyy-MM-dd")
                   && !this.IsCycle)
                {
                    result = "Equal Day Only ExecOne";
                    return false;
                }
            }
            // With the defaults MinValue and MaxValue, this never blocks.
            if (DateTime.Now < this.StartDate || DateTime.Now > this.EndDate)
            {
                result = "StartDate or EndDate not in Rang";
                return false;
            }
            // The Month and Week checks run only for those periods; Cycle skips both.
            if (this.TaskPeriod == TaskPeriod.Month)
            {
                bool inRang = false;
                foreach (DateTime day in _taskMonthDate)
                {
                    // Matches the day of the month only, as Week matches the day of the week. The
                    // default list holds the 1st, so by default the task runs on the 1st of every
                    // month.
                    if (day.Day == DateTime.Now.Day)
                    {
                        inRang = true;
                        break;
                    }
                }
                if (!inRang)
                {
                    result = "Month TaskPeriod Not in Rang";
                    return false;
                }
            }
            else if (this.TaskPeriod == TaskPeriod.Week)
            {
                bool inRang = false;
                // The default list holds only Sunday, so a Week task runs only on Sundays unless
                // TaskWeek is changed.
                foreach (DayOfWeek day in _week)
                {
                    if (DateTime.Now.DayOfWeek == day)
                    {
                        inRang = true;
                        break;
                    }
                }
                if (!inRang)
                {
                    result = "Week TaskPeriod Not in Rang";
                    return false;
                }
            }
            // An exact text match skips the check, so "00:00:00" means "no start limit" while
            // "0:00:00" is parsed and applied.
            if (StartTime != "00:00:00")
            {
                //设置了开始时间
                DateTime startTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + StartTime);
                // With StartTime "08:30:00", a tick at 08:29 is skipped and one at 08:31 proceeds.
                if (DateTime.Now < startTime)
                {
                    result = "StartTime More Current Time";
                    return false;
                }
            }
            // Both bounds fall on today's date, so the window has to lie within one day; for
            // example 22:00:00 to 02:00:00 rejects every tick.
            if (EndTime != "23:59:59")
            {
                DateTime endTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " " + EndTime);
                if (DateTime.Now > endTime)
                {
                    result = "EndTime Less Current Time";
                    return false;
                }
            }
            // Reached only when every active rule passes.
            return true;
        }
        #endregion

        #region IDisposable 成员

        public virtual void Dispose()
        {
            // Stop ends the timer first. Name, interval, state, overlap setting and the week and
            // month lists go back to their defaults, while dates, times, period, IsCycle and event
            // subscriptions stay as set.
            this.Stop();
            this.IsRuning = false;
            this.Interval = 200;
            this._taskName = "DNTaskName";
            this.State = null;
            this._isWaitFinish = true;
            this._week.Clear();
            this._week.Add(DayOfWeek.Sunday);
            this._taskMonthDate.Clear();
            // Rebuilt from the current month; the month check uses only its day number, 1.
            this._taskMonthDate.Add(Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-01")));
        }

        #endregion

        /// <summary>
        /// 0 means no tick is running and 1 means one is; it is changed only through
        /// Interlocked.Exchange.
        /// </summary>
        private int timeFlag;
    }

    /// <summary>
    /// Passed to every task event. IsCancel is read back only after CanExecTask, BeforeExecTask and
    /// ExecTaskException, and Result carries the skip reason for JumpExecTask.
    /// </summary>
    public class TaskEventDataArg : EventArgs
    {
        public bool IsCancel { get; set; }

        public string Result { get; set; }
    }

    /// <summary>
    /// Adds the caught exception and the task that raised it, for ExecTaskException handlers.
    /// </summary>
    public class TaskExceptionDataArg : TaskEventDataArg
    {
        public Exception ExceptionObject { get; set; }
        public Task TaskObject { get; set; }
    }
}
