using System;
using System.Collections.Generic;

namespace TalbeTo.Utils
{
    /// <summary>
    /// NeverEndingThreadControl is used by any thread that
    /// needs to run in a loop but should stop when the user
    /// quits the program.  In the thread's parent you must...
    /// 1) Add the thread NeverEndingThreadControl.Instance.AddThread(thread);
    /// 2) NeverEndingThreadControl.Instance.QuitRequest = true;
    /// 3) Continue checking NeverEndingThreadControl.Instance.AreAllThreadsStopped
    /// 4) Quit program when everything has stopped
    /// </summary>
    public class NeverEndingThreadControl
    {
        private static NeverEndingThreadControl instance;
        public static NeverEndingThreadControl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new NeverEndingThreadControl();
                }
                return instance;
            }
        }

        private List<Object> threads = new List<object>();

        /// <summary>
        /// True whenever the list is empty, including before any thread registers; each worker must
        /// call RemoveThread on exit for this to turn true.
        /// </summary>
        public bool AreAllThreadsStopped
        {
            get
            {
                bool areAllThreadsStopped = false;
                lock (this)
                {
                    areAllThreadsStopped = threads.Count == 0;
                }
                return areAllThreadsStopped;
            }
        }

        public void AddThread(Object thread)
        {
            lock (this)
            {
                // An object added twice stays counted until removed twice.
                threads.Add(thread);
            }
        }

        public void RemoveThread(Object thread)
        {
            lock (this)
            {
                // Removes one matching entry; an object never added is ignored.
                threads.Remove(thread);
            }
        }

        /// <summary>
        /// Returns true whenever the user is requesting that our
        /// threads exit the program
        /// </summary>
        public bool QuitRequest { get; set; }
    }
}
