/*
 * Drives the game through the Scene host without a console. Each test builds a new Scene, presses
 * keys and steps frames by hand, then reads the labels, score texts, played sounds and particle
 * flags. Play and FadeOut give every press the same fixed run of frames.
 */
using System.Collections.Generic;
using Xunit;

// Each job played through example/Scene.cs, as `dotnet run` plays it, stepping frames.
public class GameTests {
    private readonly Scene scene = new Scene();
    /// <summary>
    /// A property rather than a field, since a level load in Scene replaces scene.game with a new
    /// controller.
    /// </summary>
    private AsWeAreController game { get { return scene.game; } }

    public GameTests() {
        // One zero-length frame runs each enabled behaviour's Update before any test reads the
        // labels.
        scene.Frame(0f);
    }

    // presses each key, then runs the frames of its fade and one more that updates the labels
    private void Play(string keys) {
        foreach (char key in keys) {
            scene.Press(key);
            FadeOut();
        }
    }

    private void FadeOut() {
        // Five frames of 0.25 seconds make 1.25 seconds of game time per press.
        for (int frame = 0; frame < 5; frame++) {
            scene.Frame(0.25f);
        }
    }

    private void AssertScreen(string round, string instructions, string button1, string button2) {
        Assert.Equal(round, game.roundLabel.text);
        Assert.Equal(instructions, game.instructions.text);
        Assert.Equal(button1, game.buttonLabels[0].text);
        Assert.Equal(button2, game.buttonLabels[1].text);
    }

    private string Scores() {
        return game.scoreLabels[0].text + ":" + game.scoreLabels[1].text;
    }

    [Fact]
    public void IntroPagesTurnOnEitherKeyWithoutScoring() {
        AssertScreen("0/15", AsWeAreController.PREINSTRUCTIONS[0], "Continue", "Continue");
        // 'x' is no team key, so its press only clears the sounds; the page turns on 'z'.
        Play("xz");
        AssertScreen("0/15", AsWeAreController.PREINSTRUCTIONS[1], "Continue", "Continue");
        Play("m");
        AssertScreen("0/15", AsWeAreController.PREINSTRUCTIONS[2], AsWeAreController.START_TEXT, AsWeAreController.START_TEXT);
        Assert.Equal("0:0", Scores());
        Assert.False(game.particles[0].isPlaying || game.particles[1].isPlaying);
    }

    [Fact]
    public void FirstPressScoresEachRoundAndCardsFollowTheMix() {
        Play("zzz");
        Assert.Equal("1/15", game.roundLabel.text);
        Assert.Equal("Team 1 (Z)", game.buttonLabels[0].text);
        Assert.Equal("Team 2 (M)", game.buttonLabels[1].text);
        HashSet<string> cards = new HashSet<string>();
        for (int round = 1; round <= AsWeAreController.MAX_ROUNDS; round++) {
            string card = game.instructions.text;
            // Add returns false for a card already seen, so no card repeats in the 15 rounds.
            Assert.True(cards.Add(card));
            Assert.Equal(round + "/15", game.roundLabel.text);
            if (round <= 3) {
                Assert.Contains(card, AsWeAreController.FUN_INSTRUCTIONS);
            } else if (round >= 14) {
                Assert.Contains(card, AsWeAreController.DEEP_INSTRUCTIONS);
            }
            if (round == 2) {
                scene.Press('m');
                // Press clears the played list first, so only this press's sounds are checked.
                Assert.Contains(game.scoreSound, scene.audioSource.played);
                Assert.True(game.particles[1].isPlaying);
                // the other team's press during the fade is ignored
                scene.Press('z');
                FadeOut();
                Assert.Equal("0:2", Scores());
            } else {
                Play("m");
            }
        }
    }

    [Fact]
    public void GameOverNamesTheWinnerAfterTheLastRoundScores() {
        // Three intro presses, then 14 rounds to team 2 and one to team 1.
        Play("zzz" + "mmmmmmmmmmmmmm" + "z");
        AssertScreen("15/15", AsWeAreController.WIN_INSTR_1 + 2 + AsWeAreController.WIN_INSTR_2, AsWeAreController.RESET_TEXT, AsWeAreController.RESET_TEXT);
        Assert.Equal("1:14", Scores());
        Assert.Contains(game.gameOverMusic, scene.audioSource.played);
    }

    [Fact]
    public void PressAtGameOverStartsANewGame() {
        Play("zzz" + "zzzzzzzzzzzzzzz");
        // Scene applies a requested level load at the start of the next Frame, which FadeOut
        // supplies, so the reset is read after it.
        Play("m");
        AssertScreen("0/15", AsWeAreController.PREINSTRUCTIONS[0], "Continue", "Continue");
        Assert.Equal("0:0", Scores());
    }
}
