/*
 * Drives an editing view for one consumption value title setup record through the Welririx applet
 * lifecycle. SetDefaultValues registers the setup component in CompList under an id. InitialLoad
 * and DefaultSaveRule then fetch the component by that id, so that registration has to happen
 * first. InitialLoad picks a key, loads the record, and stores in state whether the record already
 * exists. DefaultSaveRule reads that flag to choose between Update and Add. The save button starts
 * disabled, and only EnableSaveButton turns it on, for users who hold the access id.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
	//**************************************************************************************************
	//CLASS ConsumptionValueTitleSetupApplet
	//**************************************************************************************************
    public class ConsumptionValueTitleSetupApplet : VisualApplet
    {
        private const string m_sProductFamily = "Billing";
        private const string m_Moniker_ConsumptionValueTitleSetup = "Welririx.Billing.ConsumptionValueTitleSetup";
        private const string m_CompId_ConsumptionValueTitleSetup = "ConsumptionValueTitleSetup";
        /// <summary>
        /// State key whose "true" or "false" value tells DefaultSaveRule whether to update an
        /// existing record or add a new one.
        /// </summary>
        private const string m_Modify = "ToModify";

        private const int m_AccId_ConsumptionValueTitleSetup = 29539;
        /// <summary>
        /// Fallback key that InitialLoad uses when the collection query returns no records.
        /// </summary>
        private const int m_ConsumptionValueTitleSetupKey = 1001;

		/// <summary>
		/// Applet component error event type enumerations
		/// </summary>
		public struct ResultCodesApplet
        {
            /// <summary>
            /// Codes attached to the error Results this applet raises.
            /// </summary>
            public const long NULLComponentInCompList = 0;
            public const long FAILEDOperation = 1;
        }

        protected override string PageUrl
        {
            // InitView passes this page address to SetViewPage.
            get { return PagePath + "/ConsumptionValueTitleSetupPage.aspx"; }
        }
        
        /// <summary>
        /// ConsumptionValueTitleSetupApplet
        /// </summary>
        public ConsumptionValueTitleSetupApplet()
        {
        }

        /// <summary>
        /// CleanUpStateSettings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Clears the add/update flag so that a leftover "true" cannot make a later save call
            // Update on a record that was never loaded.
            ClearStateValue(m_Modify);

            base.CleanUpStateSettings();
        }

        /// <summary>
        /// InitView
        /// </summary>
        /// <returns>Result</returns>
        public override Result InitView()
        {
            Result r = Result.Success;

            r += SetViewPage(PageUrl);

            return r;
        }

		/// <summary>
		/// SetDefaultValues
		/// </summary>
		/// <returns>Result</returns>
		protected override Result SetDefaultValues()
        {
            Result r = Result.Success;

            this.PageValidationMode = PageValidationMode.Validate;

            r += base.SetDefaultValues();

            if (r.IsSuccess)
            {
                // Added only when the base defaults succeed; InitialLoad and DefaultSaveRule both
                // look the component up by this id.
                CompList.Add(m_Moniker_ConsumptionValueTitleSetup, m_CompId_ConsumptionValueTitleSetup);
            }

            return r;
        }

        /// <summary>
        /// InitialLoad
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            Result r = Result.Success;

            r += base.InitialLoad();

            if (r.IsSuccess)
            {
                r += SetViewTabTitle("Account Value Titles");
            }

            if (r.IsSuccess)
            {
                IConsumptionValueTitleSetup icnvts = CompList.GetByID(m_CompId_ConsumptionValueTitleSetup) as IConsumptionValueTitleSetup;

                // The button stays disabled after loading until EnableSaveButton enables it.
                SaveDisabled(true);

                if (icnvts != null)
                {
                    IConsumptionValueTitleSetupCollection icnvtsCol = ServerApplication.NewComponent("Welririx.Billing.ConsumptionValueTitleSetupCollection", CurrentUser.UserInfo) as IConsumptionValueTitleSetupCollection;

                    r += icnvtsCol.GetConsumptionValueTitleSetup();



                    // Uses the key of the first existing row when there is one. For example, if
                    // the collection holds a row with key 5, key 5 is loaded; if the collection is
                    // empty, key 1001 is used instead.
                    if (r.IsSuccess && icnvtsCol.Count > 0)
                    {
                        icnvts.ConsumptionValueTitleSetupKey = ((IConsumptionValueTitleSetup)icnvtsCol[0]).ConsumptionValueTitleSetupKey;

                        // Plain assignment, so the Result from loading replaces the collection
                        // query's Result.
                        r = icnvts.LoadByKey();
                    }
                    else if (r.IsSuccess)
                    {
                        icnvts.ConsumptionValueTitleSetupKey = m_ConsumptionValueTitleSetupKey;

                        r = icnvts.LoadByKey();
                    }

                    if (r.IsSuccess)
                    {
                        // If no data was found for the chosen key, the next save must Add rather
                        // than Update.
                        if (r.IsNoDataFound == false)
                        {
                            SaveStateValue(m_Modify, "true");
                        }
                        else
                        {
                            SaveStateValue(m_Modify, "false");
                        }
                    }
                    else
                    {
                        // The load failed, so a FAILEDOperation error is appended to the failing
                        // Result.
                        r += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("ConsumptionValueTitleSetupApplet_InitialLoadUnabletoLoadComponent"));
                    }
                }
                else
                {
                    r += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("ConsumptionValueTitleSetupApplet_InitialLoadNullComponentValue"));
                }
            }
            else
            {
                // Reached when the base InitialLoad or setting the tab title did not succeed.
                r += new Result(this, ResultCodesApplet.FAILEDOperation, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("ConsumptionValueTitleSetupApplet_IniialLoadFailed"));
            }

            return r;
        }

        /// <summary>
        /// DefaultSaveRule
        /// </summary>
        /// <returns>Result</returns>
        public override Result DefaultSaveRule()
        {
            Result r = Result.Success;

            IConsumptionValueTitleSetup icnvts =
             CompList.GetByID(m_CompId_ConsumptionValueTitleSetup) as IConsumptionValueTitleSetup;

            if (icnvts != null)
            {
               
                if (r.IsSuccess)
                {
                    // The value is trimmed and lowercased, so "True " also counts as true; any
                    // other value leads to Add.
                    string sModify =
                               GetStateValue(m_Modify).ToString().Trim().ToLower();

                    if (sModify.Equals("true"))
                    {
                        r += icnvts.Update();
                    }
                    else
                    {
                        r += icnvts.Add();
                    }

                    if (r.IsSuccess)
                    {
                        // Once the record has been saved it exists, so later saves update it; the
                        // button is disabled and the view is marked clean until EnableSaveButton
                        // is called again.
                        SaveStateValue(m_Modify, "true");
                        r += SaveDisabled(true);

                        IsClean = true;
                    }
                }
            }
            else
            {
                r += new Result(this, ResultCodesApplet.NULLComponentInCompList, ResultSeverity.Error, ServerApplication.Strings.LoadLocalString("ConsumptionValueTitleSetupApplet_DefaultSaveRuleNullComponent"));
            }

            return r;

        }

        public Result EnableSaveButton()
        {
            Result r = Result.Success;

            // Only users who hold access id 29539 get the button enabled; for everyone else
            // nothing changes and the call still reports success.
            if (this.CurrentUser.HasAccess(m_AccId_ConsumptionValueTitleSetup))
            {
                r += SaveDisabled(false);
            }
            return r;
        }

        private Result SaveDisabled(bool isSaveDisabled)
        {
            Result r = Result.Success;

            // Sets the disabled state on the button named btnSave, which matches the save button
            // field declared in the page class.
            r += this.Page.AddCommand(new CmdSetInternalButtonDisabled("btnSave", isSaveDisabled));

            return r;
        }
    }
}
