/*
 * Code-behind for the page that the applet's PageUrl names. It declares the controls the markup
 * binds, including btnSave, which the applet enables and disables by name. During initialization
 * it attaches a Page_Load handler that does nothing.
 */
namespace Welririx.Billing
{
	using Welririx.UI.Web.Controls;
    using Welririx.Core;
	using Welririx.UI.Web;

    /// <summary>
    /// Page for the consumption value title setup.
    /// </summary>
    public class ConsumptionValueTitleSetupPage : Welririx.UI.Web.Controls.Page
        {
            protected Welririx.UI.Web.Controls.Button btnSave;
            protected Welririx.UI.Web.Controls.Button btnSpacer;
            protected Welririx.UI.Web.Controls.Button btnCancel;
            protected Welririx.UI.Web.Controls.EditBox ebAgingBlock1;
            protected Welririx.UI.Web.Controls.EditBox ebAgingBlock2;
            /// <summary>
            /// Group area shown with the four aging block edit boxes.
            /// </summary>
            protected Welririx.UI.Web.Controls.GroupArea gaAgingBlocks;
            protected Welririx.UI.Web.Controls.EditBox ebAgingBlock3;
            protected Welririx.UI.Web.Controls.EditBox ebAgingBlock4;
            protected Welririx.UI.Web.Controls.NavigationBar NavBar;

            public ConsumptionValueTitleSetupPage()
            {
            }

            #region Event Handlers
            private void Page_Load(object sender, System.EventArgs e)
            {
            }
            #endregion

            protected override void OnInit(System.EventArgs e)
            {
                // Runs before base.OnInit, so the Load handler is attached before the base
                // initialization continues.
                InitializeComponent();
                base.OnInit(e);
            }
            private void InitializeComponent()
            {
                this.Load += new System.EventHandler(this.Page_Load);
            }
        }
}
