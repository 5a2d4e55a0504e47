using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Qios.DevSuite.Components;
using Weldevia.NAntWizard.Core.BuildProcess;
using Weldevia.NAntWizard.Core.ProjectDomain;
using Weldevia.NAntWizard.Licensing;
using Weldevia.NAntWizard.UI;
using Weldevia.NAntWizard.UI.Steps;

namespace Weldevia.Tests
{
    /// <summary>
    /// The main window built from the classes Program creates, over a folder of the test's build
    /// files and a settings file system that outlives it.
    /// </summary>
    public sealed class Wizard : IDisposable
    {
        public Wizard(string folder, FileSystem settings)
        {
            // A process runs one wizard, whose runner stays subscribed to the IPC endpoint; the
            // tests make many, so the earlier runners' subscriptions are dropped.
            typeof(NAntRunner).Assembly.GetType("Weldevia.NAntWizard.Core.BuildProcess.Communicator")
                .GetField("artifactExposedDelegate", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            FileSystem files = new NativeFileSystem(folder);
            Storage = new ObjectStorage(settings);
            Form = new MainForm(
                new ProjectSearcher(files),
                new NAntRunner(files, new ExecutableSearcher(files, Storage)),
                Storage, new IdentityProvider(), new LicenseManager(files));
            Form.Show();
            Pump();
        }

        public MainForm Form { get; private set; }
        public ObjectStorage Storage { get; private set; }

        public ProjectStep ProjectStep { get { return Get<ProjectStep>(Form, "projectStep"); } }
        public SettingsStep SettingsStep { get { return Get<SettingsStep>(Form, "settingsStep"); } }
        public BuildStep BuildStep { get { return Get<BuildStep>(Form, "buildStep"); } }
        public QTabControl Tabs { get { return Get<QTabControl>(Form, "tabControl"); } }

        /// <summary>The control that the active page shows: the step or the pane in its place.</summary>
        public Control Shown { get { return Tabs.ActiveTabPage.Controls.Cast<Control>().Single(); } }

        public void Next()
        {
            Get<Button>(Form, "nextButton").PerformClick();
            Pump();
        }

        public void Back()
        {
            Get<Button>(Form, "backButton").PerformClick();
            Pump();
        }

        public static T Get<T>(object owner, string field)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null)
                {
                    return (T)info.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, field);
        }

        public static object Call(object owner, string method, params object[] arguments)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null)
                {
                    return info.Invoke(owner, arguments);
                }
            }
            throw new MissingMethodException(owner.GetType().Name, method);
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; ++i)
            {
                Application.DoEvents();
            }
        }

        /// <summary>Pumps messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>Once a form of the given type is open, acts on it and closes it.</summary>
        public static void WhenOpen<T>(Action<T> act) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form != null)
                {
                    timer.Stop();
                    act(form);
                    form.Close();
                }
            };
            timer.Start();
        }

        /// <summary>Closes the next message box that opens and returns its text.</summary>
        public static Func<string> AnswerMessageBox()
        {
            string text = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    timer.Stop();
                    text = Get<string>(box, "msgbox_text");
                    box.Close();
                }
            };
            timer.Start();
            return () => text;
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
            Storage.Dispose();
            Pump();
        }
    }
}
