using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Telepresence.Tests
{
    /// <summary>
    /// Drives windows as a user would: steps run on the UI thread's timer while the code under
    /// test runs its own message loop (a dialog or Application.Run).
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Runs start; each step is called every 100 ms until it returns true, then the next.
        /// Then, or after 90 s, every open form is closed, the newest first. Returns how many
        /// steps completed.
        /// </summary>
        public static int Run(Action start, params Func<bool>[] steps)
        {
            int done = 0;
            int started = Environment.TickCount;
            Timer t = new Timer { Interval = 100 };
            t.Tick += delegate
            {
                if (done < steps.Length && steps[done]())
                    done++;
                if (done == steps.Length || Environment.TickCount - started > 90000)
                {
                    t.Stop();
                    foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                        f.Close();
                }
            };
            t.Start();
            start();
            t.Stop();
            return done;
        }

        public static void Pump(int ms)
        {
            int start = Environment.TickCount;
            while (Environment.TickCount - start < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Pumps messages until f holds or ms pass.</summary>
        public static bool Until(Func<bool> f, int ms = 30000)
        {
            int start = Environment.TickCount;
            while (!f())
            {
                if (Environment.TickCount - start > ms)
                    return false;
                Pump(50);
            }
            return true;
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault();
        }

        public static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x))
                    yield return y;
            }
        }

        public static T Find<T>(Control c, string name) where T : Control
        {
            return All(c).OfType<T>().First(x => x.Name == name);
        }
    }
}
