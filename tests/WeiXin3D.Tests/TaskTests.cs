/*
 * Tests the Task scheduling rules and the static TaskManager registry. The registry is shared by
 * every test, so each test removes or clears the tasks it adds by name. Counters are updated on
 * timer threads and polled with Wait, which gives up after 10 s rather than hanging.
 */
using System;
using System.Threading;
using RallaDex.Services.Task;
using Xunit;

namespace WeiXin3D.Tests
{
    public class TaskTests
    {
        /// <summary>
        /// Exposes the protected CanRunTask, whose out text names the rule that blocked the run.
        /// </summary>
        class RuleTask : Task
        {
            public RuleTask() : base("rules")
            {
            }

            /// <summary>Empty when the task may run now, else why not.</summary>
            public string Check()
            {
                string result;
                return CanRunTask(out result) ? "" : result;
            }
        }

        static bool Wait(Func<bool> until)
        {
            // Returns false after 10 s, so Assert.True fails instead of hanging the run.
            return SpinWait.SpinUntil(until, 10000);
        }

        [Fact]
        public void TaskRunsOnItsIntervalUntilStopped()
        {
            Task task = new Task("interval") { Interval = 30 };
            int execs = 0, befores = 0, afters = 0;
            bool started = false, stopped = false;
            task.StartTask += delegate { started = true; };
            task.BeforeExecTask += delegate { befores++; };
            task.ExecTask += delegate { execs++; };
            task.AfterExecTask += delegate { afters++; };
            task.StopTask += delegate { stopped = true; };
            TaskManager.StartTask(task);
            Assert.True(started);
            // Waits for at least two full cycles before stopping.
            Assert.True(Wait(() => afters >= 2));
            TaskManager.StopTask("interval");
            Assert.True(stopped);
            int seen = execs;
            // 200 ms is more than six 30 ms intervals, so an unchanged count shows that no tick
            // ran after the stop.
            Thread.Sleep(200);
            Assert.Equal(seen, execs);
            // BeforeExecTask fires once per ExecTask, so the two counts match.
            Assert.Equal(befores, execs);
            TaskManager.RemoveTask("interval");
        }

        [Fact]
        public void PeriodAndWindowRules()
        {
            DateTime now = DateTime.Now;
            RuleTask task = new RuleTask();
            // A new task with default rules may run at once.
            Assert.Equal("", task.Check());

            task.TaskPeriod = TaskPeriod.Week;
            // A week list holding only tomorrow's day blocks today; adding today's day lets the
            // task run.
            task.TaskWeek = new System.Collections.Generic.List<DayOfWeek> { now.AddDays(1).DayOfWeek };
            Assert.Equal("Week TaskPeriod Not in Rang", task.Check());
            task.TaskWeek.Add(now.DayOfWeek);
            Assert.Equal("", task.Check());

            // The day of the month counts, in any month.
            task.TaskPeriod = TaskPeriod.Month;
            // Only the day of the month is compared. January 2000 has 31 days, so the day number
            // of today or tomorrow is always a valid date.
            task.TaskMonthDate = new System.Collections.Generic.List<DateTime> { new DateTime(2000, 1, now.AddDays(1).Day) };
            Assert.Equal("Month TaskPeriod Not in Rang", task.Check());
            task.TaskMonthDate.Add(new DateTime(2000, 1, now.Day));
            Assert.Equal("", task.Check());

            // A start time of 23:59:59 lies after the current time for all but the last second of
            // the day.
            task.StartTime = "23:59:59";
            Assert.Equal("StartTime More Current Time", task.Check());
            task.StartTime = "00:00:00";
            // An end time of 00:00:00 lies before the current time.
            task.EndTime = "00:00:00";
            Assert.Equal("EndTime Less Current Time", task.Check());
            task.EndTime = "23:59:59";

            // A start date of tomorrow puts today outside the date range; MinValue then clears it.
            task.StartDate = now.AddDays(1);
            Assert.Equal("StartDate or EndDate not in Rang", task.Check());
            task.StartDate = DateTime.MinValue;

            // A CanExecTask handler that sets IsCancel blocks the run even when every other rule
            // passes.
            task.CanExecTask += (s, e) => e.IsCancel = true;
            Assert.Equal("OnCanExecTask Can't ExecTask", task.Check());
        }

        [Fact]
        public void TaskThatIsNoCycleRunsOnceADay()
        {
            // With IsCycle false the task runs once and then skips later ticks on the same day,
            // giving its reason through JumpExecTask.
            Task task = new Task("once") { Interval = 30, IsCycle = false };
            int execs = 0;
            string jumped = null;
            task.ExecTask += delegate { execs++; };
            task.JumpExecTask += (s, e) => jumped = e.Result;
            TaskManager.StartTask(task);
            Assert.True(Wait(() => jumped != null));
            TaskManager.RemoveTask("once");
            Assert.Equal(1, execs);
            Assert.Equal("Equal Day Only ExecOne", jumped);
        }

        [Fact]
        public void TaskManagerControlsItsTasks()
        {
            Task task = new Task("managed") { Interval = 30 };
            int execs = 0, errors = 0;
            task.ExecTask += delegate { Interlocked.Increment(ref execs); throw new InvalidOperationException("fails"); };
            EventHandler<TaskExceptionDataArg> onError = (s, e) => Interlocked.Increment(ref errors);
            TaskManager.TaskException += onError;
            try
            {
                TaskManager.AddTask(task);
                // A second task with the same name throws, and adding alone does not start the
                // task.
                Assert.Throws<Exception>(() => TaskManager.AddTask(new Task("managed")));
                Assert.False(task.IsStart);

                // The registered task itself starts, with its name and interval, and reports each
                // error once.
                TaskManager.StartTask(task);
                Assert.Same(task, TaskManager.GetTask("managed"));
                Assert.Equal(new[] { "managed" }, TaskManager.GetAllTask().ConvertAll(t => t.TaskName));
                Assert.Equal(30, task.Interval);
                Assert.True(Wait(() => execs >= 2));

                TaskManager.SuspendTask("managed");
                // The first sleep lets a run already under way finish before the count is sampled.
                Thread.Sleep(100);
                int seen = execs;
                Thread.Sleep(200);
                Assert.Equal(seen, execs);
                // Each thrown exception reaches TaskException exactly once, so errors equals
                // execs.
                Assert.Equal(execs, errors);
                TaskManager.ResumeTask("managed");
                Assert.True(Wait(() => execs > seen));

                TaskManager.StopTask("managed");
                Assert.False(task.IsStart);
                TaskManager.StartTask("managed");
                Assert.True(task.IsStart);

                // Start, stop, suspend and resume all throw for an unknown name, while RemoveTask
                // of an unknown name does not.
                foreach (Action<string> call in new Action<string>[] { TaskManager.StartTask, TaskManager.StopTask, TaskManager.SuspendTask, TaskManager.ResumeTask })
                {
                    Assert.Throws<Exception>(() => call("unknown"));
                }
                TaskManager.RemoveTask("unknown");

                TaskManager.RemoveTask("managed");
                Assert.Null(TaskManager.GetTask("managed"));
                // Removing a task also stops it.
                Assert.False(task.IsStart);

                TaskManager.AddTask(new Task("a"));
                TaskManager.AddTask(new Task("b"));
                TaskManager.ClearAllTask();
                Assert.Empty(TaskManager.GetAllTask());
            }
            finally
            {
                TaskManager.TaskException -= onError;
                // Clearing in finally leaves the shared registry empty even when an assertion
                // fails.
                TaskManager.ClearAllTask();
            }
        }
    }
}
