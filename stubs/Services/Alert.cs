// Stands in for PaperPlaneTools' native alert plug-in: a plain stand-in, no device dialog; the host prints the alert and presses its buttons.
using System;
using UnityEngine;

namespace PaperPlaneTools
{
    public class Alert
    {
        // The alert on screen, for the host; null when none is open.
        public static Alert Current { get; private set; }

        private readonly string title;
        private readonly string message;
        private readonly string[] labels = new string[3];
        private readonly Action[] actions = new Action[3];

        static Alert()
        {
            Engine.Unloading += () => Current = null;
        }

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetNeutralButton(string label, Action action)
        {
            return SetButton(0, label, action);
        }

        public Alert SetNegativeButton(string label, Action action)
        {
            return SetButton(1, label, action);
        }

        public Alert SetPositiveButton(string label, Action action)
        {
            return SetButton(2, label, action);
        }

        public void Show()
        {
            Current = this;
            Engine.Records.Add("alert: " + title + " / " + message
                + " [1] " + labels[0] + " [2] " + labels[1] + " [3] " + labels[2]);
        }

        // Presses the open alert's n-th button (1 neutral, 2 negative, 3 positive): the alert closes, then the
        // button's action runs. False when no alert is open or n is out of range.
        public static bool PressButton(int n)
        {
            if (Current == null || n < 1 || n > 3)
                return false;

            var action = Current.actions[n - 1];
            Current = null;
            action?.Invoke();
            return true;
        }

        private Alert SetButton(int idx, string label, Action action)
        {
            labels[idx] = label;
            actions[idx] = action;
            return this;
        }
    }
}
