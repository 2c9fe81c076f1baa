/*
 * Tracks how many times a first-time-user step has fired against a fixed limit and, through
 * coroutines, runs the step's callback after an optional delay and then asks the app to save.
 * Trigger counts up only while the limit is unmet. Discard pushes the count past the limit, so the
 * step reads as done from then on.
 */
using System;
using System.Collections;
using GameLibrary.Core.App;
using UnityEngine;

namespace DRATAVIO.ECDS2017.SaveGame.Data
{
    public sealed class ECDS2017FTUEAction
    {
        public ECDS2017FTUEAction(int _numberOfTimes2Trigger, int _autoHideInSeconds, int _currenctNumberOfTimesTriggered)
        {
            m_numberOfTimes2Trigger = _numberOfTimes2Trigger;
            m_autoHideInSeconds = _autoHideInSeconds;
            NumberOfTimesTriggered = _currenctNumberOfTimesTriggered;
        }

        public int NumberOfTimesTriggered { get; private set; }
        /// <summary>
        /// Done once the count reaches the limit; with a limit of zero or less the action is done
        /// from construction.
        /// </summary>
        public bool ActionIsDone { get { return m_numberOfTimes2Trigger <= NumberOfTimesTriggered; } }

        public IEnumerator Trigger(Action _callback, bool _useUnscaleTime = false)
        {
            if (!ActionIsDone)
            {
                // The count rises before any wait, so ActionIsDone can already be true while the
                // delayed callback is pending.
                NumberOfTimesTriggered++;

                if (_callback != null)
                {
                    // With a delay of zero or less the callback runs at once, with no yield.
                    if (m_autoHideInSeconds > 0)
                    {
                        if (_useUnscaleTime)
                        {
                            yield return new GameLibrary.Core.Utils.CustomYields.Wait4SecondsRealtime(m_autoHideInSeconds);
                        }
                        else 
                        {
                            yield return new UnityEngine.WaitForSeconds(m_autoHideInSeconds);
                        }
                    }
                    
                    _callback();
                }

                yield return GameApp.Instance.RequestSaveGame(); //Backup the changes
            }
        }

        public IEnumerator Discard()
        {
            // Limit plus one keeps ActionIsDone true even though Trigger never pushes the count
            // past the limit itself.
            NumberOfTimesTriggered = m_numberOfTimes2Trigger + 1;
            yield return GameApp.Instance.RequestSaveGame(); //Backup the changes
        }

        private readonly int m_numberOfTimes2Trigger;
        private readonly int m_autoHideInSeconds;
    }
}
