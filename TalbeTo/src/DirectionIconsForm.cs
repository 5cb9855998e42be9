/*
 * Holds the direction and roundabout icons. The designer part loads each image from the form's
 * resources into a picture box, and the read-only properties below hand those images out. Callers
 * reach one shared form through Instance, so the images are loaded when that property is first
 * read.
 */
using System;
using System.Windows.Forms;

namespace TalbeTo
{
    public partial class DirectionIconsForm : Form
    {
        #region Public Methods

        private static DirectionIconsForm instance = null;

        static DirectionIconsForm()
        {
        }

        public DirectionIconsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Creates the form on first read and returns that same object afterwards. Constructing it
        /// runs InitializeComponent, which is what loads every icon image.
        /// </summary>
        public static DirectionIconsForm Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DirectionIconsForm();
                }
                return instance;
            }
        }

        /// <summary>
        /// Each property returns the Image object held by its picture box, so all callers share the
        /// same image object. StaitOn reads uxStraitOn.
        /// </summary>
        public System.Drawing.Image StaitOn { get { return uxStraitOn.Image; } }
        public System.Drawing.Image UTurn { get { return uxUTurn.Image; } }
        public System.Drawing.Image SlightLeft { get { return uxSlightLeft.Image; } }
        public System.Drawing.Image Left { get { return uxLeft.Image; } }
        public System.Drawing.Image SharpLeft { get { return uxSharpLeft.Image; } }
        public System.Drawing.Image SlightRight { get { return uxSlightRight.Image; } }
        public System.Drawing.Image Right { get { return uxRight.Image; } }
        public System.Drawing.Image SharpRight { get { return uxSharpRight.Image; } }
        public System.Drawing.Image Unknown { get { return uxUnknown.Image; } }
        public System.Drawing.Image RoundAbout1 { get { return uxRoundAbout1.Image; } }
        public System.Drawing.Image RoundAbout2 { get { return uxRoundAbout2.Image; } }
        public System.Drawing.Image RoundAbout3 { get { return uxRoundAbout3.Image; } }
        public System.Drawing.Image RoundAbout4 { get { return uxRoundAbout4.Image; } }
        public System.Drawing.Image RoundAbout5 { get { return uxRoundAbout5.Image; } }
        public System.Drawing.Image RoundAbout6 { get { return uxRoundAbout6.Image; } }
        public System.Drawing.Image RoundAbout7 { get { return uxRoundAbout7.Image; } }
        public System.Drawing.Image RoundAbout8 { get { return uxRoundAbout8.Image; } }
        public System.Drawing.Image RoundAboutEmpty { get { return uxRoundAboutEmpty.Image; } }
        #endregion

        private void uxRoundAbout4_Click(object sender, EventArgs e)
        {

        }
    }
}
