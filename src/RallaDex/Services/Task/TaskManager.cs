/*
 * Keeps one process-wide registry of tasks, keyed by task name in a synchronized Hashtable. Each
 * registered task's ExecTaskException is routed to one shared handler, which logs the error and
 * then raises the public TaskException event. The static constructor also logs the app domain's
 * unhandled exceptions. A task must be registered with AddTask or StartTask(Task) before the
 * name-based methods can start, stop, suspend, resume or remove it. Those methods throw on an
 * unknown name, except RemoveTask, which does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RallaDex.Services.Task;
using RallaDex.Logger;

namespace RallaDex.Services.Task
{
    /// <summary>
    /// 任务管理,全局任务的管理
    /// </summary>
    public class TaskManager
    {
        static TaskManager()
        {
            // A static constructor runs before the first use of any TaskManager member, so
            // unhandled exceptions are logged only once the class has been touched.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// 异常处理处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not derive from Exception, so the else branch logs its
            // ToString() text, or a fixed placeholder when it is null.
            System.Exception ex = e.ExceptionObject as System.Exception;

            if (ex != null)
            {
                Log.Error("Domain TaskManager异常:" + ex.Message, ex);
            }
            else
            {
                Log.Error("Domain TaskManager异常:" + (e.ExceptionObject == null ? "未知异常" : e.ExceptionObject.ToString()));
            }
        }

        /// <summary>
        /// 任务列表
        /// </summary>
        private static Hashtable _listTask = Hashtable.Synchronized(new Hashtable());
        
        /// <summary>
        /// 任务异常处理,详细请看Task:ExecTaskException类
        /// </summary>
        public static event EventHandler<TaskExceptionDataArg> TaskException;

        /// <summary>
        /// Every registered task subscribes this same static method. That is why `-= new
        /// EventHandler(...)` elsewhere removes it: delegates to one static method compare equal.
        /// </summary>
        private static void TaskExceptionHandle(object sender, TaskExceptionDataArg e)
        {
            Exception ex = e.ExceptionObject;
            Task task = e.TaskObject;
            // Used when the event carries no task, so the log line still names something.
            string taskName = "NoTaskName";

            if (task != null)
            {
                taskName = task.TaskName;
            }

            if (ex != null)
            {
                Log.Error("任务:" + taskName + " 异常:" + ex.Message, ex);
            }
            else
            {
                Log.Error("任务:" + taskName + " 异常:" + (e.ExceptionObject == null ? "未知异常" : e.ExceptionObject.ToString()));
            }

            //抛到外部处理
            EventHandler<TaskExceptionDataArg> handler = TaskException;
            // The event is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation.
            if (handler != null)
            {
                // The original sender and arguments are forwarded unchanged, so outside
                // subscribers see the task that raised the error.
                handler(sender, e);
            }
        }

        /// <summary>
        /// 增加任务
        /// </summary>
        /// <param name="task"></param>
        public static void AddTask(Task task)
        {
            // A name already in use throws and leaves the existing task and its handler untouched.
            // StartTask(Task) replaces the entry instead. AddTask only registers; it does not
            // start the task.
            if (!_listTask.ContainsKey(task.TaskName))
            {
                task.ExecTaskException += new EventHandler<TaskExceptionDataArg>(TaskExceptionHandle);
                _listTask.Add(task.TaskName, task);
            }
            else
            {
                throw new Exception("任务已经存在:" + task.TaskName);
            }
        }

        /// <summary>
        /// 启动任务
        /// </summary>
        /// <param name="task"></param>
        public static void StartTask(Task task)
        {
            if (!_listTask.ContainsKey(task.TaskName))
            {
                _listTask.Add(task.TaskName, task);
            }
            else
            {
                // If the stored value is not a Task, taskHold is null and the entry is simply
                // overwritten below.
                Task taskHold = _listTask[task.TaskName] as Task;

                if (taskHold != null)
                {
                    taskHold.ExecTaskException -= new EventHandler<TaskExceptionDataArg>(TaskExceptionHandle);
                    // The registered task itself, passed in again, is started as it is.
                    if (taskHold != task)
                    {
                        // For example, if task A holds the name "Sync" and a new task B named
                        // "Sync" arrives, A loses the handler and is disposed, and B takes the
                        // slot.
                        taskHold.Dispose();
                    }
                }

                _listTask[task.TaskName] = task;
            }
            
            // Attached here for both branches; a task that is passed in again was detached above,
            // so it holds the handler once and its errors are logged and forwarded once.
            task.ExecTaskException += new EventHandler<TaskExceptionDataArg>(TaskExceptionHandle);
            task.Start();
        }

        /// <summary>
        /// 启动任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public static void StartTask(string taskName)
        {
            if (_listTask.ContainsKey(taskName))
            {
                Task t = _listTask[taskName] as Task;

                if (t != null)
                {
                    // The handler was attached at registration, so starting by name does not
                    // attach it again.
                    t.Start();
                    return;
                }
            }

            // Also reached when the name exists but its value is not a Task.
            throw new Exception("未找到任务:" + taskName);
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public static void StopTask(string taskName)
        {
            if (_listTask.ContainsKey(taskName))
            {
                Task t = _listTask[taskName] as Task;

                if (t != null)
                {
                    // Stop keeps the task registered with its handler, so it can be started again
                    // by name.
                    t.Stop();
                    return;
                }
            }

            throw new Exception("未找到任务:" + taskName);
        }

        /// <summary>
        /// 暂停任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public static void SuspendTask(string taskName)
        {
            if (_listTask.ContainsKey(taskName))
            {
                Task t = _listTask[taskName] as Task;
                if (t != null)
                {
                    // Like the other name-based methods, this acts on the registered instance and
                    // throws if the name is not found.
                    t.Suspend();
                    return;
                }
            }

            throw new Exception("未找到任务:" + taskName);
        }

        /// <summary>
        /// 恢复任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public static void ResumeTask(string taskName)
        {
            if (_listTask.ContainsKey(taskName))
            {
                Task t = _listTask[taskName] as Task;
                if (t != null)
                {
                    t.Resume();
                    return;
                }
            }

            throw new Exception("未找到任务:" + taskName);
        }

        /// <summary>
        /// 释放任务
        /// </summary>
        /// <param name="taskName">任务名称</param>
        public static void RemoveTask(string taskName)
        {
            // An unknown name is silently ignored here, unlike StopTask and the other name-based
            // methods.
            if (_listTask.ContainsKey(taskName))
            {
                Task t = _listTask[taskName] as Task;

                if (t != null)
                {
                    // Detached before disposal, so the manager keeps no subscription on a task it
                    // is dropping.
                    t.ExecTaskException -= new EventHandler<TaskExceptionDataArg>(TaskExceptionHandle);
                    t.Dispose();
                }

                // Removed even when the stored value is not a Task.
                _listTask.Remove(taskName);
            }
        }

        /// <summary>
        /// 启动所有任务
        /// </summary>
        public static void StartAllTask()
        {
            // Enumerating Keys is not covered by the synchronized wrapper, so the loop holds its
            // lock; a task added or removed from another thread waits until the loop is done.
            lock (_listTask.SyncRoot)
            {
                foreach (string skey in _listTask.Keys)
                {
                    Task t = _listTask[skey] as Task;
                    if (t != null)
                    {
                        t.Start();
                    }
                }
            }
        }

        /// <summary>
        /// 停止所有任务
        /// </summary>
        public static void StopAllTask()
        {
            lock (_listTask.SyncRoot)
            {
                foreach (string skey in _listTask.Keys)
                {
                    Task t = _listTask[skey] as Task;
                    if (t != null)
                    {
                        // Registrations and handlers stay in place, so StartAllTask can restart
                        // every task afterwards.
                        t.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// 清空所有任务
        /// </summary>
        public static void ClearAllTask()
        {
            lock (_listTask.SyncRoot)
            {
                foreach (string skey in _listTask.Keys)
                {
                    Task t = _listTask[skey] as Task;
                    if (t != null)
                    {
                        t.ExecTaskException -= new EventHandler<TaskExceptionDataArg>(TaskExceptionHandle);
                        t.Dispose();
                    }
                }
                // Clearing after the loop, not inside it, keeps the Keys enumeration valid.
                // Changing the table during a foreach would invalidate the enumerator.
                _listTask.Clear();
            }
        }

        /// <summary>
        /// 获得所有任务
        /// </summary>
        /// <returns></returns>
        public static List<Task> GetAllTask()
        {
            // Returns a snapshot list. Later adds and removes do not change it, though its
            // elements are the same task instances that stay registered.
            List<Task> lstTask = new List<Task>();

            lock (_listTask.SyncRoot)
            {
                foreach (Task t in _listTask.Values)
                {
                    lstTask.Add(t);
                }
            }

            return lstTask;
        }

        /// <summary>
        /// 获得指定名称任务
        /// </summary>
        /// <param name="taskName"></param>
        /// <returns></returns>
        public static Task GetTask(string taskName)
        {
            // Returns null for an unknown name rather than throwing as the name-based control
            // methods do. A value that is not a Task also yields null.
            if (_listTask.ContainsKey(taskName))
            {
                return (_listTask[taskName] as Task);
            }
            else
            {
                return null;
            }
        }
    }
}
