/*
 * Starts the app by picking which main window class to open for a model and two monitors, People
 * and Content. Main first tries the combination returned by TpToolSettings.Restore; when there is
 * none, or the table holds no row for it, the user chooses one in FormModel. showForm and
 * createForm look the triple up in the static tpForms table and build the matching FormMain
 * subclass by its type name through reflection. They then copy the row's values into the window
 * and run it as the message loop. The table is only read, so lookup follows row order and the
 * first matching row wins.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Reflection;

namespace TelepresenceTool
{
    /// <summary>
    /// Holds only static members: the entry point, the two lookup helpers and the form table they
    /// share.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window is created, because
            // SetCompatibleTextRenderingDefault throws once a window exists, so they stay first in
            // Main.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // A null result sends the user straight to the model dialog, while a non-null one is
            // tried first.
            TpToolSettings settings = TpToolSettings.Restore();

            // The || short-circuits, so showForm runs only with restored settings, and a true
            // result, returned after the main window has closed, skips the dialog entirely.
            // Example: a restored Tpx204 with DVI_1280x720 and VGA_1280x720 has no row, because
            // that content pairs with Tpx204 only as Tpx204_1080. In that case showForm returns
            // false without opening anything, and the dialog follows.
            if (settings == null || !showForm(settings.model, settings.people, settings.content))
            {
                FormModel fm = new FormModel();

                // Closing the dialog with any result other than OK ends Main without opening a
                // window.
                if (fm.ShowDialog() == DialogResult.OK)
                {
                    // The returned flag is ignored, so a combination chosen in the dialog that has
                    // no table row leaves nothing shown and the program exits.
                    showForm(fm.Model, fm.People, fm.Content);
                }
            }
        }

        /// <summary>
        /// Builds the window for the triple and, if one was found, blocks in Application.Run until
        /// it closes. The bool tells Main only whether a window was found, not how the window
        /// ended.
        /// </summary>
        private static bool showForm(TpModel model, Monitor people, Monitor content)
        {
            FormMain formMain = createForm(model, people, content);

            if (formMain != null)
                Application.Run(formMain);

            return formMain != null;
        }

        /// <summary>
        /// The main window of a model and displays from tpForms, or null when the table has no row
        /// for them.
        /// </summary>
        internal static FormMain createForm(TpModel model, Monitor people, Monitor content)
        {
            // Linear scan in row order: the first row whose three values all equal the arguments
            // decides the type. A row added further down with a triple that already exists would
            // therefore never be reached.
            foreach (TpForm tpForm in tpForms)
            {
                if (tpForm.Model == model && tpForm.People == people && tpForm.Content == content)
                {
                    // CreateInstanceFrom loads the assembly at the entry assembly's CodeBase and
                    // creates the named type through its public parameterless constructor, wrapped
                    // in an ObjectHandle. The name must be the full namespace-qualified type name,
                    // as written in the table, or no type is found.
                    ObjectHandle handle = Activator.CreateInstanceFrom(Assembly.GetEntryAssembly().CodeBase, tpForm.Name);
                    // Unwrap yields the instance itself, and the cast requires every type named in
                    // the table to derive from FormMain, or it throws InvalidCastException.
                    FormMain formMain = (FormMain)handle.Unwrap();
                    // These values equal the arguments, since the match required it. They are set
                    // after construction, so the form's constructor cannot see them and must not
                    // depend on them.
                    formMain.Model = tpForm.Model;
                    formMain.People = tpForm.People;
                    formMain.Content = tpForm.Content;

                    return formMain;
                }
            }

            // Null means the triple has no row, and showForm reports it as not found.
            return null;
        }

        /// <summary>
        /// Each row maps a model and a People and Content monitor pair to the type name of the main
        /// window to build. Several combinations share one type name. For example, Rpx200 with
        /// DVI_1024x768 and VGA_1024x768 and Rpx200_1050 with DVI_1400x1050 and VGA_1280x720 both
        /// open FormMainRpx200. The Atx*_1080 rows list every People and Content pair they accept,
        /// one per row, because matching is exact and has no wildcard.
        /// </summary>
        private static TpForm[] tpForms = new TpForm[] 
        {
            new TpForm(TpModel.Rpx200, "TelepresenceTool.FormMainRpx200", Monitor.DVI_1024x768, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx400, "TelepresenceTool.FormMainRpx400", Monitor.DVI_1024x768, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx200_Delta_768, "TelepresenceTool.FormMainRpx200", Monitor.DVI_D_1024x768, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx400_Delta_768, "TelepresenceTool.FormMainRpx400", Monitor.DVI_D_1024x768, Monitor.VGA_1024x768),
            new TpForm(TpModel.Tpx204, "TelepresenceTool.FormMainTpx204", Monitor.DVI_1280x720, Monitor.VGA_1024x768),
            new TpForm(TpModel.Tpx306, "TelepresenceTool.FormMainTpx306", Monitor.DVI_1280x720, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx200, "TelepresenceTool.FormMainAtx200", Monitor.DVI_1280x720, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx300, "TelepresenceTool.FormMainAtx300", Monitor.DVI_1280x720, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx400, "TelepresenceTool.FormMainAtx400", Monitor.DVI_1280x720, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx200_1050, "TelepresenceTool.FormMainRpx200", Monitor.DVI_1400x1050, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx400_1050, "TelepresenceTool.FormMainRpx400", Monitor.DVI_1400x1050, Monitor.VGA_1024x768),
            new TpForm(TpModel.Rpx200_1050, "TelepresenceTool.FormMainRpx200", Monitor.DVI_1400x1050, Monitor.VGA_1280x720),
            new TpForm(TpModel.Rpx400_1050, "TelepresenceTool.FormMainRpx400", Monitor.DVI_1400x1050, Monitor.VGA_1280x720),
            new TpForm(TpModel.Rpx200_1050, "TelepresenceTool.FormMainRpx200", Monitor.DVI_1400x1050, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Rpx400_1050, "TelepresenceTool.FormMainRpx400", Monitor.DVI_1400x1050, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Tpx204_1080, "TelepresenceTool.FormMainTpx204_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Tpx306_1080, "TelepresenceTool.FormMainTpx306_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Tpx204_1080, "TelepresenceTool.FormMainTpx204_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Tpx306_1080, "TelepresenceTool.FormMainTpx306_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Otx100_1080, "TelepresenceTool.FormMainOtx100_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Otx300_1080, "TelepresenceTool.FormMainOtx300_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.DVI_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.VGA_1920x1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.VGA_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.VGA_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.VGA_1920x1080p),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.DVI_1024x768),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.DVI_1280x720),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080i),
            new TpForm(TpModel.Atx200_1080, "TelepresenceTool.FormMainAtx200_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx300_1080, "TelepresenceTool.FormMainAtx300_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080p),
            new TpForm(TpModel.Atx400_1080, "TelepresenceTool.FormMainAtx400_1080", Monitor.Component_1080p, Monitor.DVI_1920x1080p),
        };

        /// <summary>
        /// Immutable row of tpForms: the fields are set only by the constructor and are exposed
        /// through getters alone.
        /// </summary>
        private class TpForm
        {
            /// <summary>
            /// Parameters come in the order model, type name, people, content, which differs from
            /// the model, people, content order of createForm, so new rows must keep this order.
            /// </summary>
            public TpForm(TpModel model, string name, Monitor people, Monitor content)
            {
                _model = model;
                _name = name;
                _people = people;
                _content = content;
            }

            private TpModel _model;
            private string _name;
            private Monitor _people;
            private Monitor _content;

            /// <summary>
            /// Model, People and Content are the three keys createForm compares with ==, and Name
            /// is the value a match yields.
            /// </summary>
            public TpModel Model
            {
                get { return _model; }
            }

            /// <summary>
            /// Full namespace-qualified type name that createForm passes to CreateInstanceFrom
            /// together with the entry assembly's CodeBase.
            /// </summary>
            public string Name
            {
                get { return _name; }
            }

            public Monitor People
            {
                get { return _people; }
            }

            public Monitor Content
            {
                get { return _content; }
            }
        }
    }
}
