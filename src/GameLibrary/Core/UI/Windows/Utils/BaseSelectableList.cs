/*
 * Gives list components a serializable event carrying an int, named for the count of selected
 * items.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace GameLibrary.Core.UI.Windows.Utils
{
    public abstract class BaseSelectableList : MonoBehaviour
    {
        [Serializable]
        public class SelectedCountChangedEvent : UnityEvent<int> { }

        public SelectedCountChangedEvent OnSelectedCountChangedEvent = new SelectedCountChangedEvent();
    }
}
