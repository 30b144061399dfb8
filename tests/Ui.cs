using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SolveRel.Tests
{
    /// <summary>Reaches into the real forms the way a user would: their controls, clicks and message boxes.</summary>
    internal static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Click(object owner, string button)
        {
            Field<Button>(owner, button).PerformClick();
        }

        /// <summary>Runs the action and closes each message box it shows; gives how many there were.</summary>
        public static int ClosingMessageBoxes(Action action)
        {
            return Answering(f => f.GetType().FullName.Contains("MessageBox"), f => f.Close(), action);
        }

        /// <summary>Runs the action and hands each form of type T it shows to answer; gives how many there were.</summary>
        public static int Answering<T>(Action action, Action<T> answer) where T : Form
        {
            return Answering(f => f is T, f => answer((T)f), action);
        }

        private static int Answering(Func<Form, bool> which, Action<Form> answer, Action action)
        {
            var seen = new List<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && which(f) && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    answer(form);
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return seen.Count;
        }
    }
}
