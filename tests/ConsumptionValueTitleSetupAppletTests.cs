/*
 * Runs ConsumptionValueTitleSetupApplet end to end against a real Billing.db in a new temporary
 * folder for each test. The constructor points DataDirectory at that folder. Open builds an applet
 * with the given access ids and a new page, then runs Start and Load. Setup fetches the applet's
 * component by its id. Each test edits Setup, calls DefaultSaveRule or EnableSaveButton, and then
 * checks the stored values or the last command for btnSave.
 */
using System;
using System.IO;
using System.Linq;
using Welririx.Billing;
using Welririx.Core;
using Xunit;

public class ConsumptionValueTitleSetupAppletTests
{
    private readonly string m_Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
    private ConsumptionValueTitleSetupApplet m_Applet;

    public ConsumptionValueTitleSetupAppletTests()
    {
        Directory.CreateDirectory(m_Dir);
        // xUnit creates a new instance for each test, so each test starts with an empty database.
        // The DataDirectory setting applies to the whole AppDomain.
        AppDomain.CurrentDomain.SetData("DataDirectory", m_Dir);
    }

    private Result Open(params int[] accessIds)
    {
        m_Applet = new ConsumptionValueTitleSetupApplet { CurrentUser = new User(new UserInfo(accessIds)), Page = new ConsumptionValueTitleSetupPage() };
        m_Applet.Start();
        return m_Applet.Load();
    }

    private IConsumptionValueTitleSetup Setup
    {
        get { return (IConsumptionValueTitleSetup)m_Applet.CompList.GetByID("ConsumptionValueTitleSetup"); }
    }

    private bool SaveDisabled()
    {
        // Last is used because several commands for btnSave may be queued. If none is queued, this
        // throws.
        return m_Applet.Page.Commands.Last(c => c.ButtonId == "btnSave").Disabled;
    }

    [Fact]
    public void OpensEmptyThenAddsUpdatesAndReopens()
    {
        Assert.True(Open().IsSuccess);
        Assert.Equal("Account Value Titles", m_Applet.ViewTabTitle);
        Assert.Equal(1001, Setup.ConsumptionValueTitleSetupKey);
        Assert.True(SaveDisabled());
        Setup.AgingBlock1 = "30";
        Assert.True(m_Applet.DefaultSaveRule().IsSuccess);
        Setup.AgingBlock4 = "90";
        Assert.True(m_Applet.DefaultSaveRule().IsSuccess);
        // Reopening builds a new applet, so the values checked below come from the database.
        Open();
        Assert.Equal("30", Setup.AgingBlock1);
        Assert.Equal("90", Setup.AgingBlock4);
    }

    [Fact]
    public void LoadsTheStoredRecordUnderAnotherKey()
    {
        new ConsumptionValueTitleSetup { ConsumptionValueTitleSetupKey = 7, AgingBlock2 = "60" }.Add();
        Open();
        Assert.Equal("60", Setup.AgingBlock2);
    }

    [Fact]
    public void EnablesSaveOnlyWithTheAccessRight()
    {
        Open(29539);
        m_Applet.EnableSaveButton();
        Assert.False(SaveDisabled());
        Open(1);
        m_Applet.EnableSaveButton();
        Assert.True(SaveDisabled());
    }

    [Fact]
    public void AFailedLoadReportsItsLocalString()
    {
        // A folder that does not exist makes the database open fail, so Load's message should
        // contain this local string.
        AppDomain.CurrentDomain.SetData("DataDirectory", Path.Combine(m_Dir, "missing"));
        Assert.Contains(ServerApplication.Strings.LoadLocalString("ConsumptionValueTitleSetupApplet_InitialLoadUnabletoLoadComponent"), Open().Message);
    }

    [Fact]
    public void AfterCloseASaveNoLongerUpdates()
    {
        Open();
        Setup.AgingBlock1 = "30";
        m_Applet.DefaultSaveRule();
        m_Applet.Close();
        Setup.AgingBlock1 = "45";
        Assert.False(m_Applet.DefaultSaveRule().IsSuccess);
        Open();
        Assert.Equal("30", Setup.AgingBlock1);
    }
}
