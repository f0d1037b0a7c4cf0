// Stand-in for the Welririx web framework that hosts the applet: only the members that the project
// calls, plus a small host (AppletHost and the Page's load, buttons and rendering) so that it runs.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Core
{
    public enum ResultSeverity { Success, NoDataFound, Error }

    public class Result
    {
        private readonly ResultSeverity m_Severity;

        public Result(object source, long code, ResultSeverity severity, string message)
        {
            m_Severity = severity;
            Message = message ?? "";
        }

        public static Result Success { get { return new Result(null, 0, ResultSeverity.Success, ""); } }
        public static Result NoDataFound { get { return new Result(null, 0, ResultSeverity.NoDataFound, ""); } }

        public bool IsSuccess { get { return m_Severity != ResultSeverity.Error; } }
        public bool IsNoDataFound { get { return m_Severity == ResultSeverity.NoDataFound; } }
        public string Message { get; private set; }

        public static Result operator +(Result a, Result b)
        {
            return new Result(null, 0, b.m_Severity > a.m_Severity ? b.m_Severity : a.m_Severity, (a.Message + " " + b.Message).Trim());
        }
    }

    public class UserInfo
    {
        public UserInfo(params int[] accessIds)
        {
            AccessIds = accessIds;
        }

        public int[] AccessIds { get; private set; }
    }

    public class User
    {
        public User(UserInfo userInfo)
        {
            UserInfo = userInfo;
        }

        public UserInfo UserInfo { get; private set; }

        public bool HasAccess(int accessId)
        {
            return UserInfo.AccessIds.Contains(accessId);
        }
    }

    public static class ServerApplication
    {
        public static object NewComponent(string moniker, UserInfo userInfo)
        {
            return Activator.CreateInstance(Type.GetType(moniker, true));
        }

        public static class Strings
        {
            private static readonly ResourceManager m_Resources = new ResourceManager("Strings", typeof(ServerApplication).Assembly);

            public static string LoadLocalString(string key)
            {
                return m_Resources.GetString(key);
            }
        }
    }
}

namespace Welririx.Core.Business
{
    public class ComponentList
    {
        private readonly Dictionary<string, object> m_Components = new Dictionary<string, object>();
        private readonly UserInfo m_UserInfo;

        public ComponentList(UserInfo userInfo)
        {
            m_UserInfo = userInfo;
        }

        public void Add(string moniker, string compId)
        {
            m_Components[compId] = ServerApplication.NewComponent(moniker, m_UserInfo);
        }

        public object GetByID(string compId)
        {
            object component;
            m_Components.TryGetValue(compId, out component);
            return component;
        }
    }
}

namespace Welririx.UI.Web
{
    public enum PageValidationMode { None, Validate }

    public class CmdSetInternalButtonDisabled
    {
        public CmdSetInternalButtonDisabled(string buttonId, bool disabled)
        {
            ButtonId = buttonId;
            Disabled = disabled;
        }

        public string ButtonId { get; private set; }
        public bool Disabled { get; private set; }
    }

    public abstract class VisualApplet
    {
        private readonly Dictionary<string, string> m_State = new Dictionary<string, string>();

        public User CurrentUser { get; set; }
        public Controls.Page Page { get; set; }
        public ComponentList CompList { get; private set; }
        public PageValidationMode PageValidationMode { get; set; }
        public bool IsClean { get; set; }
        public string ViewPage { get; private set; }
        public string ViewTabTitle { get; private set; }

        protected string PagePath { get { return "~"; } }
        protected abstract string PageUrl { get; }

        public virtual Result InitView() { return Result.Success; }
        public virtual Result DefaultSaveRule() { return Result.Success; }
        protected virtual Result InitialLoad() { return Result.Success; }
        protected virtual void CleanUpStateSettings() { }

        protected virtual Result SetDefaultValues()
        {
            CompList = new ComponentList(CurrentUser.UserInfo);
            return Result.Success;
        }

        protected Result SetViewPage(string viewPage)
        {
            ViewPage = viewPage;
            return Result.Success;
        }

        protected Result SetViewTabTitle(string title)
        {
            ViewTabTitle = title;
            return Result.Success;
        }

        protected string GetStateValue(string key)
        {
            string value;
            return m_State.TryGetValue(key, out value) ? value : "";
        }

        protected void SaveStateValue(string key, string value) { m_State[key] = value; }
        protected void ClearStateValue(string key) { m_State.Remove(key); }

        // The host's calls.
        public Result Start() { return SetDefaultValues() + InitView(); }
        public Result Load() { return InitialLoad(); }
        public void Close() { CleanUpStateSettings(); }
    }

    // Applet.axd?name=[applet class]: opens the applet for the configured user and shows its page.
    public class AppletHost : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            VisualApplet applet = (VisualApplet)Activator.CreateInstance(Type.GetType(context.Request.QueryString["name"], true));
            string access = ConfigurationManager.AppSettings["UserAccess"] ?? "";
            applet.CurrentUser = new User(new UserInfo(access.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()));
            applet.Start();
            context.Session["Applet"] = applet;
            context.Response.Redirect(applet.ViewPage);
        }
    }
}

namespace Welririx.UI.Web.Controls
{
    public class Page : System.Web.UI.Page
    {
        public readonly List<CmdSetInternalButtonDisabled> Commands = new List<CmdSetInternalButtonDisabled>();

        public VisualApplet Applet { get { return (VisualApplet)Session["Applet"]; } }
        public string Message { get; private set; }

        public Result AddCommand(CmdSetInternalButtonDisabled command)
        {
            Commands.Add(command);
            return Result.Success;
        }

        public void Show(Result r)
        {
            Message = r.Message;
        }

        protected override void OnLoad(EventArgs e)
        {
            Applet.Page = this;
            if (!IsPostBack)
            {
                Show(Applet.Load());
            }
            ((Button)FindControl("btnSave")).Click += delegate { Show(Applet.DefaultSaveRule()); };
            ((Button)FindControl("btnCancel")).Click += delegate
            {
                Applet.Close();
                Response.Redirect("~/Applet.axd?name=" + Applet.GetType().FullName);
            };
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            foreach (CmdSetInternalButtonDisabled command in Commands)
            {
                ((WebControl)FindControl(command.ButtonId)).Enabled = !command.Disabled;
            }
            base.OnPreRender(e);
        }
    }

    public class Button : System.Web.UI.WebControls.Button { }

    public class GroupArea : Panel { }

    public class NavigationBar : WebControl
    {
        protected override void RenderContents(HtmlTextWriter writer)
        {
            Page page = (Page)base.Page;
            writer.Write("<h1>{0}</h1><p>{1}</p>", HttpUtility.HtmlEncode(page.Applet.ViewTabTitle), HttpUtility.HtmlEncode(page.Message));
        }
    }

    // Shows the property Property of the component CompID; a change writes it back and calls ChangeMethod.
    public class EditBox : TextBox
    {
        public string CompID { get; set; }
        public string Property { get; set; }
        public string ChangeMethod { get; set; }

        private object Component { get { return ((Page)Page).Applet.CompList.GetByID(CompID); } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack)
            {
                Text = Convert.ToString(Component.GetType().GetProperty(Property).GetValue(Component));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            Component.GetType().GetProperty(Property).SetValue(Component, Text);
            Page page = (Page)Page;
            page.Show((Result)page.Applet.GetType().GetMethod(ChangeMethod).Invoke(page.Applet, null));
            base.OnTextChanged(e);
        }
    }
}
