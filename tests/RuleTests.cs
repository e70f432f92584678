/*
 * Checks the edge cases of the rules the job tests rely on. Some tests call QuizDataManager,
 * GameUtil and Prefs directly inside a started game; others play short scenes through the Game
 * host. A test can swap in its own tab-separated quiz set, which then decides the stage count and
 * the stage grid. Solve waits through the stage intro before tapping an answer, then waits for the
 * result or retry popup, so scene steps chain with Next and back presses.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The edges of the rules the jobs rest on, through the game's own code in a started scene.
public class RuleTests : GameTest
{
    static QuizDataManager Quizzes { get { return Singleton<QuizDataManager>.Instance; } }

    /// <summary>
    /// Holiday quizzes are numbered from 1, the list from 0.
    /// </summary>
    static QuizData Holiday(int num) { return Quizzes.samilJeolQuizData[num - 1]; }

    // Answers the shown quiz with the label given, then waits for the result or the retry popup.
    static void Solve(string label, float resultWait = 6f)
    {
        // Five seconds covers the stage intro so the answer buttons exist when tapped.
        Game.Wait(5f);
        Game.Tap(label);
        Game.Wait(resultWait);
    }

    /// <summary>
    /// No wait here; the next Solve's five-second wait covers loading.
    /// </summary>
    static void Next() { Game.Tap("NextButton"); }

    static void ToGrid()
    {
        Game.Tap("PlayButton");
        Game.Wait(1f);
    }

    static void LoadQuizSet(string text)
    {
        // Replaces the serialized asset and reparses it. Without InitQuizData the old data and
        // counts remain.
        SceneUtil.Set(Quizzes, "quizAsset", new TextAsset(text));
        Quizzes.InitQuizData();
    }

    static string Row(int num, string a, string b, string c, string d)
    {
        // One row: number, question, four examples and a tip, separated by tabs. Empty third and
        // fourth examples make a two-choice row.
        return num + "\tQuestion " + num + "\t" + a + "\t" + b + "\t" + c + "\t" + d + "\tTip " + num + "\n";
    }

    // --- QuizDataManager: parsing and stage count ---

    [Fact]
    public void ParsingReadsFourTwoAndOXRowsAndStopsAtAShortRow()
    {
        Start();
        // Row 4 has only three fields, so parsing stops there and row 5 is never read.
        LoadQuizSet(Row(1, "A", "B", "C", "D") + Row(2, "X", "O", "", "") + Row(3, "고려", "조선", "", "")
            + "4\tQuestion 4\tA\n" + Row(5, "A", "B", "C", "D"));

        Assert.Equal(3, Quizzes.quizCnt);
        Assert.Equal(new[] { 1, 2, 3 }, Quizzes.quizData.Select(q => q.quizNum));
        // X/O examples make an OX row. Two filled examples with two empty ones make a two-answer
        // row.
        Assert.Equal(new[] { AnsType.FourAns, AnsType.OXAns, AnsType.TwoAns }, Quizzes.quizData.Select(q => q.ansType));
        Assert.Equal(new[] { "A", "B", "C", "D" }, Quizzes.quizData[0].examples);
        Assert.Equal(new[] { "X", "O" }, Quizzes.quizData[1].examples);
        // The answer is the first example as written, before any shuffle.
        Assert.Equal("X", Quizzes.quizData[1].answer);
        Assert.Equal(new[] { "고려", "조선" }, Quizzes.quizData[2].examples);
        Assert.Equal("고려", Quizzes.quizData[2].answer);
        Assert.Equal("Tip 3", Quizzes.quizData[2].tip);
        Assert.Equal(3, Quizzes.samilJeolQuizData.Count);
    }

    [Theory]
    [InlineData(6, 2)]
    [InlineData(8, 3)]
    public void StageCountCountsAPartialLastStageAndTheGridShowsOneCardEach(int quizCount, int stages)
    {
        Start();
        // Three quizzes per stage: 6 quizzes give 2 stages, and 8 give 3, the last holding only 7
        // and 8.
        LoadQuizSet(string.Concat(Enumerable.Range(1, quizCount).Select(n => Row(n, "A", "B", "C", "D"))));
        Assert.Equal(stages, Quizzes.stageCnt);

        ToGrid();
        // Takes the first word after each card tag: the holiday card, one number per stage, then
        // the coming-soon card.
        var cards = Regex.Matches(Screen(), @"\[StageCard[^\]]*\] (\S+)").Select(m => m.Groups[1].Value).ToArray();
        var expected = new[] { "삼일절" }.Concat(Enumerable.Range(1, stages).Select(n => n.ToString())).Concat(new[] { "준비" });
        Assert.Equal(expected, cards);
    }

    [Fact]
    public void ClearingTheFinalQuizOfAPartialLastStageLeavesEveryCardCleared()
    {
        Start();
        // Progress at stage index 2 level 1, which is quiz 8, the final quiz of the partial last
        // stage.
        Prefs.SetLastStageLevel(new StageLevel(2, 1));
        ToGrid();
        Game.Tap("3");
        Solve(Answer(8));
        Next();
        Game.Wait(4f);

        var screen = Screen();
        // Clearing the final quiz marks stage 3 cleared even though it has only two quizzes.
        Assert.Contains("[StageCard] 3 (smile)", screen);
        Game.Tap("3");
        Game.Wait(1f);
        // A cleared stage card replays from its first level.
        Assert.Contains("스테이지 3-1", Screen());
    }

    // --- GameUtil ---

    [Theory]
    [InlineData(0, 1, 0, 2)]
    [InlineData(0, 2, 1, 0)]
    public void NextStageLevelCrossesAStageEnd(int stage, int level, int nextStage, int nextLevel)
    {
        Start();
        var next = GameUtil.GetNextStageLevel(new StageLevel(stage, level));
        Assert.Equal((nextStage, nextLevel), (next.stageIdx, next.levelIdx));
    }

    [Theory]
    [InlineData(2, 1, false)]
    [InlineData(2, 2, true)]
    public void IsLastLevelOnlyPastTheFinalQuiz(int stage, int level, bool past)
    {
        Start();
        Assert.Equal(past, GameUtil.IsLastLevel(new StageLevel(stage, level)));
    }

    [Fact]
    public void AnswerIndexFollowsTheShuffleAndThrowsWhenTheAnswerIsMissing()
    {
        Start();
        var quiz = Quizzes.quizData[0];
        for (int i = 0; i < 20; i++)
        {
            GameUtil.ShuffleExampels(quiz.examples);
            // After every shuffle, the returned index still points at the answer.
            Assert.Equal(quiz.answer, quiz.examples[GameUtil.GetAnswerIdx(quiz.answer, quiz.examples)]);
        }
        // An answer not among the examples throws instead of returning an index.
        Assert.Throws<UnityException>(() => GameUtil.GetAnswerIdx("세종", quiz.examples));
    }

    [Fact]
    public void ShuffleKeepsOXAsOThenX()
    {
        Start();
        var examples = new[] { "X", "O" };
        GameUtil.ShuffleExampels(examples);
        // OX examples are not shuffled into a random order; O always comes before X.
        Assert.Equal(new[] { "O", "X" }, examples);
    }

    [Fact]
    public void ShuffleKeepsTheSameFourAnswersInSomeNewOrder()
    {
        Start();
        var original = new[] { "이성계", "왕건", "이방원", "정도전" };
        var orders = new System.Collections.Generic.HashSet<string>();
        for (int i = 0; i < 50; i++)
        {
            var examples = (string[])original.Clone();
            GameUtil.ShuffleExampels(examples);
            Assert.Equal(original.OrderBy(s => s), examples.OrderBy(s => s));
            orders.Add(string.Join(",", examples));
        }
        // Same four answers every time, and more than one order seen in 50 shuffles.
        Assert.True(orders.Count > 1);
    }

    // --- The result's reward payout ---

    [Theory]
    [InlineData(3, false, 15, 0)]
    [InlineData(9, false, 20, 1)]
    [InlineData(4, true, 10, 4)]
    public void EveryFullGaugePaysRewardStarAndTheRemainderIsSaved(int savedGauge, bool replayCleared, int stars, int remainder)
    {
        Start();
        Prefs.SetCurrRewardStarCnt(savedGauge);
        // Progress past stage 1 turns its first quiz into a replay.
        if (replayCleared) Prefs.SetLastStageLevel(new StageLevel(1, 0));
        ToGrid();
        Game.Tap("1");
        // Twelve seconds lets the payout animation finish before the label and gauge are read.
        Solve(Answer(1), 12f);

        var screen = Screen();
        Assert.Equal(stars, Prefs.GetStar());
        Assert.Contains("[StarArea] " + stars, screen);
        Assert.Equal(remainder, Prefs.GetCurrRewardStarCnt());
        Assert.Contains(remainder + " /5", screen);
        Assert.Contains("[NextButton]", screen);
    }

    // --- Star loss ---

    [Fact]
    public void AWrongAnswerCostsStarsOnlyOnTheFrontierAndNeverBelowZero()
    {
        Start();
        Prefs.SetLastStageLevel(new StageLevel(1, 0));
        Prefs.SetStar(4);
        ToGrid();

        Game.Tap("1");
        // Stage 1 is behind the progress, so a wrong answer there costs nothing.
        Solve(WrongAnswer(Quizzes.quizData[0]));
        Assert.Contains("[RetryButton]", Screen());
        Assert.Equal(4, Prefs.GetStar());

        Game.Tap("ExitButton");
        Game.Wait(1f);
        Game.Tap("2");
        Solve(WrongAnswer(Quizzes.quizData[3]));
        // Stage 2 is the frontier: 4 − 3 = 1.
        Assert.Equal(1, Prefs.GetStar());

        Game.Tap("RetryButton");
        Solve(WrongAnswer(Quizzes.quizData[3]));
        // A second loss stops at 0 rather than going below it.
        Assert.Equal(0, Prefs.GetStar());
        Assert.Contains("[StarArea] 0", Screen());

        // Stars bought while the loss still counts down: the label ends on the saved count.
        UnityEngine.Purchasing.UnityPurchasing.PayForTest(true);
        Game.Tap("RetryButton");
        // Reads after only 0.05 seconds, so the star label is still counting down when the 30-star
        // pack is bought.
        Solve(WrongAnswer(Quizzes.quizData[3]), 0.05f);
        Game.Tap("StarArea");
        Game.Tap("BuyButton");
        Game.Wait(2f);
        // Buying from 0 ends the label on the saved 30.
        Assert.Contains("[StarArea] 30", Screen());
    }

    // --- Holiday index ---

    [Fact]
    public void TheHolidayIndexMovesOnlyPastTheFurthestAndWrapsOnTheCard()
    {
        Start();
        // The saved index says holiday quizzes 1 and 2 are solved, so the card opens on quiz 3.
        Prefs.SetSamiljeolIdx(2);
        ToGrid();

        Game.Tap("삼일절");
        Solve(Holiday(3).answer);
        Assert.Contains("삼일절 3", Screen());
        Assert.Equal(3, Prefs.GetSamiljeolIdx());
        // Passing the furthest quiz moves the index to 3 and adds 1 to the holiday gauge.
        Assert.Equal(1, Prefs.GetCurrRewardSamiljeolStarCnt());

        Game.Back();
        Game.Wait(1f);
        Game.Tap("삼일절");
        // Reopening the card starts again at holiday quiz 1.
        Solve(Holiday(1).answer);
        Assert.Contains("삼일절 1", Screen());
        Next();
        Solve(Holiday(2).answer);
        Assert.Contains("삼일절 2", Screen());
        // Quizzes 1 and 2 are below the furthest, so neither the index nor the gauge moves.
        Assert.Equal(3, Prefs.GetSamiljeolIdx());
        Assert.Equal(1, Prefs.GetCurrRewardSamiljeolStarCnt());
    }

    // --- Review prompt ---

    static bool AlertOpen { get { return PaperPlaneTools.Alert.Current != null; } }

    [Fact]
    public void ReviewPromptsShowInTheirOrderAndOnceEach()
    {
        Start();
        // Progress at stage index 1 level 2 makes quiz 6 the frontier.
        Prefs.SetLastStageLevel(new StageLevel(1, 2));
        ToGrid();

        Game.Tap("2");
        Solve(Answer(6));
        // Solving quiz 6 before quiz 3's prompt has shown raises no prompt, since prompts come in
        // order.
        Assert.False(AlertOpen);
        Assert.Equal(0, Prefs.GetShowReviewCnt());

        Game.Back();
        Game.Wait(1f);
        Game.Tap("1");
        for (int quiz = 1; quiz <= 6; quiz++)
        {
            if (quiz > 1) Next();
            Solve(Answer(quiz));
            // The replay of stage 1 raises the prompt at quiz 3, then at quiz 6. Alert(3)
            // dismisses each one.
            Assert.Equal(quiz == 3 || quiz == 6, AlertOpen);
            if (AlertOpen) Game.Alert(3);
        }
        Assert.Equal(2, Prefs.GetShowReviewCnt());

        Game.Back();
        Game.Wait(1f);
        Game.Tap("1");
        // A third pass raises nothing, so each prompt shows only once.
        for (int quiz = 1; quiz <= 3; quiz++)
        {
            if (quiz > 1) Next();
            Solve(Answer(quiz));
            Assert.False(AlertOpen);
        }
    }

    // --- Bookmark pairs ---

    [Fact]
    public void BookmarksOfTheSameNumberInBothSetsStayApartAndPaired()
    {
        Start();
        ToGrid();
        Game.Tap("1");
        Solve(Answer(1));
        Game.Tap("BookmarkToggle");
        Game.Back();
        Game.Wait(1f);
        Game.Tap("삼일절");
        Solve(Holiday(1).answer);
        // Regular quiz 1 being bookmarked does not mark holiday quiz 1 as bookmarked.
        Assert.Contains("[BookmarkToggle: off]", Screen());
        Game.Tap("BookmarkToggle");
        Game.Wait(1f);

        // The same number sits in both lists twice, with its holiday flag telling the entries
        // apart.
        Assert.Equal(new[] { 1, 1 }, Prefs.GetBookmarkNumList());
        Assert.Equal(new[] { false, true }, Prefs.GetBookmarkSamiljeolList());
        Assert.True(GameUtil.IsBookmarkedNum(1, false));
        Assert.True(GameUtil.IsBookmarkedNum(1, true));
        Assert.False(GameUtil.IsBookmarkedNum(2, false));

        // Unbookmarking the holiday entry removes only that pair, and restart keeps the regular
        // one.
        Game.Tap("BookmarkToggle");
        Game.Wait(1f);
        Restart();
        Assert.Equal(new[] { 1 }, Prefs.GetBookmarkNumList());
        Assert.Equal(new[] { false }, Prefs.GetBookmarkSamiljeolList());
        Assert.True(GameUtil.IsBookmarkedNum(1, false));
        Assert.False(GameUtil.IsBookmarkedNum(1, true));

        Prefs.AddBookmarkNumList(1, true);
        // DeleteAllData clears both lists, as the restart shows.
        Prefs.DeleteAllData();
        Restart();
        Assert.Empty(Prefs.GetBookmarkNumList());
        Assert.Empty(Prefs.GetBookmarkSamiljeolList());
    }
}
