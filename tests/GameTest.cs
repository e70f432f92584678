using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game's scene afresh, with its own saved-data folder.
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "quiz-tests", Guid.NewGuid().ToString("N"));

    protected void Start(string lang = "ko", bool dev = false)
    {
        Game.Start(lang, dataDir, dev);
        Game.Wait(2f);
    }

    // A restart with the same saved data, as a new launch of the app.
    protected void Restart() { Game.Quit(); Start(); }

    protected string Screen() { return Game.Screen(); }

    protected static PlayerPrefsManager Prefs { get { return Singleton<PlayerPrefsManager>.Instance; } }

    // The right answer of a normal quiz (1-based number), as the quiz set holds it.
    protected static string Answer(int quizNum) { return Singleton<QuizDataManager>.Instance.quizData[quizNum - 1].answer; }

    protected static string WrongAnswer(QuizData q) { return q.examples.First(e => e != q.answer); }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataDir)) Directory.Delete(dataDir, true);
    }
}
