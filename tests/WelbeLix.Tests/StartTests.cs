/*
 * Checks the first-start language choice: a fresh data path shows btnEnglish while Main is hidden,
 * picking English saves the language pref and brings up Main, and a second start on the same path
 * shows MainMenuLoading instead of the picker.
 */
using Player;
using UnityEngine;
using Xunit;

namespace WelbeLix.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartAsksTheLanguageAndTheNextStartKeepsIt()
        {
            string data = Game.NewDataPath();
            Game.Start(data);
            Assert.True(Game.StepUntil(() => Game.Shown("btnEnglish")));
            Assert.False(Game.Shown("Main"));

            Assert.True(Commands.Click("btnEnglish"));
            Assert.True(Game.StepUntil(() => Game.Shown("Main")));
            Assert.Equal("English", PlayerPrefs.GetString("language"));

            Game.Start(data);
            // Waiting for either screen lets the next check tell which one came, rather than
            // timing out on the picker.
            Assert.True(Game.StepUntil(() => Game.Shown("MainMenuLoading") || Game.Shown("btnEnglish")));
            Assert.True(Game.Shown("MainMenuLoading"));
            Assert.True(Game.StepUntil(() => Game.Shown("Main")));
        }
    }
}
