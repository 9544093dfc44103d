/*
 * Specializes the shared main form for a three-codec model. The constructor builds the designer
 * controls, hands the tab control to the base class, binds one camera button to each codec and
 * keeps only one of the two camera alignment tabs. The load handler sets the model label, and
 * showTabPages picks the camera matching tab before the base class handles the remaining pages.
 */
using System;
using Telepresence;

namespace TelepresenceTool
{
    public partial class FormMainTpx306 : FormMain
    {
        public FormMainTpx306() : base()
        {
            InitializeComponent();
            // Set right after InitializeComponent, because the control exists only from then on
            // and the tab removals below go through this field.
            tabControl = tabControlTpx306;

            // Indexes 0 to 2 match the codec count of 3 returned by getNumCodecs.
            codecs[0].btnCamera = btnCamera0;
            codecs[1].btnCamera = btnCamera1;
            codecs[2].btnCamera = btnCamera2;
            // isAtx is virtual, so a subclass decides which alignment tab survives and whether ATX
            // setup scripts are used.
            if (isAtx())
            {
                SetupFileFormat = "TelepresenceTool.ConfigScripts.ATX.ATX{0}{1}_Setup{2}.txt";
                tabControl.TabPages.Remove(tpPresets);
            }
            else
                tabControl.TabPages.Remove(tpPresetsAtx);
            // Appends the model string to the designer title, which ends in " - ".
            this.Text += getModelString();
            PostInitComponent();
        }

        private void FormMainTpx306_Load(object sender, EventArgs e)
        {
            lbModel.Text = getModelDisplayString();
            showShortForm();
        }

        protected virtual string getModelString()
        {
            return "TPX HD 306M";
        }

        protected virtual string getModelDisplayString()
        {
            return "TPX® HD 306M";
        }

        protected override TpModel getModel()
        {
            return TpModel.Tpx306;
        }

        protected override int getNumCodecs()
        {
            return 3;
        }

        protected override void showTabPages(bool bShow)
        {
            if (bShow)
            {
                // Pairs by index with pages: Jvc goes with tpCameras and Sony with tpSonyCameras.
                TpController.CameraType[] cams = new TpController.CameraType[] { TpController.CameraType.Jvc, TpController.CameraType.Sony };
                System.Windows.Forms.TabPage[] pages = new System.Windows.Forms.TabPage[] { tpCameras , tpSonyCameras };
                SelectCamerasPage(cams, pages);

            }
            base.showTabPages(bShow);
        }


        private void lbModel_MouseHover(object sender, EventArgs e)
        {
          setModelTooltip(lbModel);
        }
    }

    /// <summary>
    /// Differs from its base only in the model it reports.
    /// </summary>
    public class FormMainAtx400_1080:FormMainAtx400
    {
        protected override TpModel getModel()
        {
            return TpModel.Atx400_1080;
        }
    }
}
