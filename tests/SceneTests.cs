/*
 * Tests the quiz manager on the scene Player.BuildScene makes. Start is sent first, then the
 * manager's public methods are called the way button clicks would be. The checks read its public
 * fields, which hold readouts, sprites and counters. PlayRound answers every question of a round
 * correctly, so the tests can reach the round's end.
 */
using System.Linq;
using System.Threading;
using PrilaTra;
using UnityEngine;
using Xunit;

public class SceneTests
{
    static CarsCatalogManager StartedScene()
    {
        var manager = Player.BuildScene(out _);
        // The stub's StartCoroutine sleeps through each WaitForSeconds in real time. The interval
        // is zeroed before Start so that any wait built from it costs nothing.
        manager.xmasTreeLightInterval = 0;
        manager.SendMessage("Start");
        return manager;
    }

    static void PlayRound(CarsCatalogManager m)
    {
        for (int i = 0; i < m.quizLength; i++)
        {
            m.StartQuiz();
            // Moving startTime back one second gives each answer a reaction time of about one
            // second instead of near zero.
            m.startTime = Time.time - 1;
            // correctAnswerInt is the button index of the right answer, as the test below shows.
            m.CheckAnswer(m.correctAnswerInt);
        }
    }

    static string[] ButtonTexts(CarsCatalogManager m) => m.carBtnTxts.Select(t => t.text).ToArray();

    [Fact]
    public void StartShowsTheStartScreen()
    {
        var m = StartedScene();

        // Before any question, the buttons show generic labels.
        Assert.Equal(new[] { "Answer 1", "Answer 2", "Answer 3", "Answer 4" }, ButtonTexts(m));
        Assert.All(m.carBtnImgs, img => Assert.Same(m.standardBtnImg, img.sprite));
        Assert.Same(m.quizInstructions, m.carImgHolder.sprite);
        Assert.True(m.startBtn.gameObject.activeSelf);
        Assert.Equal("Start", m.startBtnTxt.text);
        Assert.False(m.finalScoreBG.gameObject.activeSelf);
    }

    [Fact]
    public void StartLightsTheTreeAndLoadsTheFirstCar()
    {
        var m = StartedScene();
        m.StartQuiz();

        Assert.All(m.preStageAmberLights.Concat(m.stageAmberLights).Concat(m.amberLights01).Concat(m.amberLights02).Concat(m.amberLights03),
            light => Assert.Same(m.litAmber, light.sprite));
        Assert.Same(m.litGreen, m.greenLights[0].sprite);
        Assert.Same(m.unlitRed, m.redLights[0].sprite);
        Assert.Same(m.dragRace, m.audioSource.clip);
        Assert.Same(m.carImg[0], m.carImgHolder.sprite);
        var expected = m.incorrectAnswers.Take(3).ToList();
        // The right name is inserted at its button index. For example, an index of 2 gives wrong0,
        // wrong1, Car 1, wrong2.
        expected.Insert(m.correctAnswerInt, m.correctAnswers[0]);
        Assert.Equal(expected, ButtonTexts(m));
        Assert.Equal("1", m.quizIntReadout.text);

        // A second StartQuiz while a question is open must change nothing and must not move the
        // question counter.
        m.StartQuiz();
        Assert.Equal(expected, ButtonTexts(m));
        Assert.Equal(1, m.quizInt);
    }

    [Fact]
    public void RightAnswerScoresAndSecondClickIsIgnored()
    {
        var m = StartedScene();
        m.StartQuiz();
        m.startTime = Time.time - 1.5f;
        // other is the next button, wrapping around: a right index of 3 gives 0.
        int right = m.correctAnswerInt, other = (right + 1) % 4;
        m.CheckAnswer(right);

        Assert.Same(m.correctAnswerBtnImg, m.carBtnImgs[right].sprite);
        Assert.Equal("1", m.correctCountReadout.text);
        Assert.Same(m.correctBell, m.audioSource.clip);
        Assert.InRange(int.Parse(m.rpmReadout.text), 5400, 5500);
        Assert.InRange(m.rpmDial.fillAmount, 0.57f, 0.582f);
        Assert.Equal(m.reactionTime.ToString("f3"), m.avgReactTimeReadout.text);
        Assert.Equal("Next", m.startBtnTxt.text);
        Assert.Same(m.litRed, m.redLights[0].sprite);

        // Once a question has been answered, a further click must not change the button, the sound
        // or the count.
        m.CheckAnswer(other);
        Assert.Same(m.standardBtnImg, m.carBtnImgs[other].sprite);
        Assert.Same(m.correctBell, m.audioSource.clip);
        Assert.Equal(1, m.correctCount);
    }

    [Fact]
    public void WrongAnswerMarksBothButtonsAndBuzzes()
    {
        var m = StartedScene();
        m.StartQuiz();
        int right = m.correctAnswerInt, wrong = (right + 1) % 4;
        m.CheckAnswer(wrong);

        Assert.Same(m.incorrectAnswerBtnImg, m.carBtnImgs[wrong].sprite);
        Assert.Same(m.correctAnswerBtnImg, m.carBtnImgs[right].sprite);
        Assert.Same(m.wrongAnswerBuzz, m.audioSource.clip);
        Assert.Equal(0, m.correctCount);

        // The loop starts at 1 because the first question is already answered. Every later answer
        // is also wrong, so the score stays at zero.
        for (int i = 1; i < m.quizLength; i++)
        {
            m.StartQuiz();
            m.CheckAnswer((m.correctAnswerInt + 1) % 4);
        }
        Assert.Equal("0", m.rpmReadout.text);
        Assert.Equal(0f, m.rpmDial.fillAmount);
        Assert.Equal("0", m.finalScoreReadout.text);
    }

    [Fact]
    public void TimerRunsWhileTheQuestionIsOpenAndStopsOnTheAnswer()
    {
        var m = StartedScene();
        m.StartQuiz();
        // Sleeping 50 ms makes the timer read at least 0.05 seconds.
        Thread.Sleep(50);
        m.SendMessage("Update");
        Assert.InRange(float.Parse(m.questionTimerReadout.text), 0.05f, 5f);

        m.CheckAnswer(m.correctAnswerInt);
        string stopped = m.questionTimerReadout.text;
        Thread.Sleep(20);
        m.SendMessage("Update");
        // After the answer, a later Update must leave the timer where it stopped.
        Assert.Equal(stopped, m.questionTimerReadout.text);
    }

    [Fact]
    public void RoundEndsWithFinalScoreAndNextQuizOrPlayAgainBringStartBack()
    {
        var m = StartedScene();
        // Both restart paths are checked one after the other on the same manager.
        foreach (var restart in new System.Action[] { m.PlayNextQuiz, m.PlayAgain })
        {
            PlayRound(m);
            Assert.True(m.finalScoreBG.gameObject.activeSelf);
            // The final score is rpmScore × correctCount × 1000, rounded. For example, 5.9 and 10
            // give 59000.
            Assert.Equal(Mathf.Round(m.rpmScore * m.correctCount * 1000f).ToString(), m.finalScoreReadout.text);
            Assert.False(m.startBtn.gameObject.activeSelf);

            restart();
            Assert.True(m.startBtn.gameObject.activeSelf);
            Assert.False(m.finalScoreBG.gameObject.activeSelf);
            Assert.Same(m.quizInstructions, m.carImgHolder.sprite);
        }

        m.StartQuiz();
        m.CheckAnswer(m.correctAnswerInt);
        // After PlayAgain, the quiz begins again at the first car, and the counts and average
        // start fresh.
        Assert.Same(m.carImg[0], m.carImgHolder.sprite);
        Assert.Equal("1", m.correctCountReadout.text);
        Assert.Equal(m.reactionTime.ToString("f3"), m.avgReactTimeReadout.text);
        Assert.Equal(7f - m.reactionTime, m.rpmScore, 3);
    }

    [Fact]
    public void NextRoundShowsItsOwnCarsWrongNamesAndTheRoundCounterWraps()
    {
        var m = StartedScene();
        PlayRound(m);
        m.PlayNextQuiz();
        m.StartQuiz();
        // The second round's first question must take the three wrong names from index 30 onward.
        Assert.Equal(m.incorrectAnswers.Skip(30).Take(3), ButtonTexts(m).Where((_, i) => i != m.correctAnswerInt));
        m.CheckAnswer(m.correctAnswerInt);
        Assert.Equal(m.reactionTime.ToString("f3"), m.avgReactTimeReadout.text);

        m.PlayNextQuiz();
        // The loop plays the remaining rounds, up to correctAnswers.Length / quizLength in all, so
        // the round counter wraps back to 0.
        for (int round = 1; round < m.correctAnswers.Length / m.quizLength; round++)
        {
            PlayRound(m);
            m.PlayNextQuiz();
        }
        Assert.Equal(0, m.quizNum);
    }
}
