// Jobs 1-4 (Start, Consent, Remote tuning, plugin version label and Facebook), run through the host.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheLoadingBarThenTheMainScreen()
    {
        using (HostSession session = new HostSession())
        {
            // The first "show" prints the loading screen, and the one after the wait prints the
            // main screen. The output is split at the first "MainView" line.
            string output = session.Run("show", "wait 3", "show");
            string loading = output.Substring(0, output.IndexOf("MainView"));
            Assert.Contains("Loading/Slider: slider", loading);
            string main = output.Substring(output.IndexOf("MainView"));
            // A new game starts with 10,000 gold, formatted the way the game formats it.
            Assert.Contains("GroupPlayerInfo/Group_Gold/lblGoldValue: \"" + ViewTools.GoldToString(10000) + "\"", main);
            Assert.Contains("GroupPlayerInfo/lblDiamondsValue: \"0\"", main);
            Assert.Contains("picLevelBg/lblLevelValue: \"1\"", main);
            // The runway's capacity is taken from row 1 of the player table, which matches the
            // expected level 1.
            int runway = Singleton<LocalModels.LocalModelManager>.GetSingleton().GetPlayer_ItemModelInstance().GetElementById(1).runwayCount;
            Assert.Contains("GroupRunway/lblRunwayCount: \"0/" + runway + "\"", main);
            Assert.Contains("guide step 1: Tap quick buy", main);
        }
    }

    [Fact]
    public void ConsentStopsLoadingInEuropeUntilGiven()
    {
        using (HostSession session = new HostSession())
        {
            // The region is set before the run so that loading waits for the consent screen.
            session.Env["GAME_REGION"] = "europe";
            string first = session.Run("wait 3", "show", "click Loading/gdpr/btnStart", "wait 3", "show");
            int click = first.IndexOf("MainView");
            Assert.Contains("Loading/gdpr/btnStart/lblText: \"START\"", first.Substring(0, click));
            // After the tap, loading goes on to the main screen and the consent panel is gone.
            Assert.DoesNotContain("Loading/gdpr", first.Substring(click));
            // A second run in the same session does not ask again, because the consent was
            // remembered.
            string second = session.Run("show", "wait 3", "show");
            Assert.DoesNotContain("Loading/gdpr", second);
            Assert.Contains("MainView", second);
        }
    }

    [Fact]
    public void RemoteTuningAppliesTheConfigFileOnlyWithNetwork()
    {
        // The defaults are captured before any session runs.
        string defaults = Tuning(null);
        // This snapshots each GameConfig static that has the name of a JsonData field, so that the
        // finally block can undo what a session applied.
        var saved = typeof(JsonData).GetFields().Select(f => typeof(GameConfig).GetField(f.Name)).ToDictionary(f => f, f => f.GetValue(null));
        try
        {
            using (HostSession session = new HostSession())
            {
                // With the network off, the config server cannot be reached, so the values must
                // stay the defaults.
                session.Env["GAME_NETWORK"] = "none";
                session.UseConfigServer();
                session.RunInProcess("wait 2");
                Assert.Equal(defaults, Tuning(null));
            }
            string dir = Path.Combine(HostSession.Repo, "stubs", "ConfigServer", "game");
            // The stub server's folder must hold exactly one JsonData file, because Single throws
            // otherwise.
            JsonData file = JsonUtility.FromJson<JsonData>(File.ReadAllText(Directory.GetFiles(dir, "JsonData*").Single()));
            // This guard makes sure the file differs from the defaults, so that the next
            // assertions actually show it was applied.
            Assert.NotEqual(defaults, Tuning(file));
            using (HostSession session = new HostSession())
            {
                session.UseConfigServer();
                session.RunInProcess("wait 2");
                Assert.Equal(Tuning(file), Tuning(null));
                // The new-world function's unlock level follows the file's UnlockSceneDragonLevel.
                Assert.Equal(file.UnlockSceneDragonLevel, GameManager.Instance.GetFunctionUnLock(Function.NewScene).unLockLevel);
            }
        }
        finally
        {
            // The engine is reset before the saved statics are written back.
            EngineHost.Reset();
            foreach (var field in saved)
            {
                field.Key.SetValue(null, field.Value);
            }
        }
    }

    [Fact]
    public void PluginVersionLabelAndFacebook()
    {
        using (HostSession session = new HostSession())
        {
            string output = session.Run("show", "pause", "resume");
            // IndexOf gives -1 when the label is missing, and the label also has to come after at
            // least one earlier line.
            int shown = output.IndexOf("Loading/PluginVersionText: \"" + IronSource.pluginVersion() + "\"");
            Assert.True(shown > 0);
            Assert.Contains("Succeed to Initialize the Facebook SDK", session.Log);
            // Activated once on start, before anything was shown, and once more on resume.
            Assert.True(output.IndexOf("[facebook] app activated") < shown);
            Assert.Contains("[facebook] app activated", output.Substring(shown));
        }
    }

    /// <summary>GameConfig's values of JsonData's fields (or the file's, given one), as text.</summary>
    static string Tuning(JsonData file)
    {
        // Array values are joined element by element, because an int[] would otherwise print only
        // its type name.
        return string.Join(";", typeof(JsonData).GetFields().Select(f =>
        {
            object value = file != null ? f.GetValue(file) : typeof(GameConfig).GetField(f.Name).GetValue(null);
            return f.Name + "=" + (value is int[] list ? string.Join(",", list) : value.ToString());
        }));
    }
}
