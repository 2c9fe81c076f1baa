using System;
using System.Threading;
using UnityEngine;

namespace GameLibrary.Core.Utils.CustomYields
{
    /// Runs the work on a worker thread of that name and waits until it has ended; an exception of the work is logged.
    public sealed class Wait4Thread : CustomYieldInstruction
    {
        private volatile bool m_isDone;

        public Wait4Thread(string _name, Action _work)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    _work();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                m_isDone = true;
            });
            thread.Name = _name;
            thread.IsBackground = true;
            thread.Start();
        }

        public override bool keepWaiting
        {
            get { return !m_isDone; }
        }
    }
}
