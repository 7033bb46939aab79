/*
 * Welcome page of the migration wizard: it shows one label loaded from resources and takes its
 * title from resources.
 */
using System.Windows.Forms;

namespace GALMETRA.DataManagement.Chemistry.DataMigration
{
    public partial class MigrationStartPage : GALMETRA.DataManagement.Core.WizardUserControl
    {
        public MigrationStartPage()
        {
            InitializeComponent();
        }

        public override string Title
        {
            get
            {
                return Properties.Resources.MigrationWelcome;
            }
        }
    }
}
