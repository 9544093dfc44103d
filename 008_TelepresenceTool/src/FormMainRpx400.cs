/*
 * Main form for the RPX HD 400, which tells the FormMain base it is an RPX with four codecs. Its
 * constructor hands the designer-built tab control to the base before PostInitComponent runs.
 */
using System;
using System.Windows.Forms;

namespace TelepresenceTool
{
	public partial class FormMainRpx400 : FormMain
    {
        public FormMainRpx400()
        {
            InitializeComponent();

            this.tabControl = this.tabControlRpx400;

            this.SetupFileFormat = "TelepresenceTool.ConfigScripts.RPX.RPX{0}{1}_Setup{2}.txt";

            this.PostInitComponent();
        }

        private void FormMainTpxRpx400_Load(object sender, EventArgs e)
        {
            this.lbModel.Text = "RPX™ HD 400";
            showShortForm();
        }

        protected override Boolean isRpx()
        {
            return true;
        }

        protected override int getNumCodecs()
        {
            return 4;
        }

        protected override void showTabPages(Boolean bShow)
        {
            if (bShow)
            {
                // When showing, the whiteboard camera tab follows isRpxWhiteboardCameraConfigured
                // before the base pages are handled; when hiding, only the base call runs.
                this.showTabPage(this.tpWbCamera, this.isRpxWhiteboardCameraConfigured());
            }

            base.showTabPages(bShow);
        }

        private void lbModel_MouseHover(object sender, EventArgs e)
        {
            this.setModelTooltip(this.lbModel);
        }
    }
}
