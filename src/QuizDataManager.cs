/*
 * Loads two quiz lists from tab-separated text assets and answers lookups by stage and level, by
 * position, or by quiz number. InitQuizData parses both assets and derives the stage count from
 * the normal list, and the lookups below expect it to have run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class QuizDataManager : Singleton<QuizDataManager> {

  [SerializeField]
  TextAsset quizAsset;
  [SerializeField]
  TextAsset samilJeolQuizAsset;

  public List<QuizData> quizData { get; private set; }
  public List<QuizData> samilJeolQuizData { get; private set; }

  public int stageCnt { get; private set; }
  public int quizCnt { get; private set; }

  public void InitQuizData() {
    quizData = new List<QuizData>();
    samilJeolQuizData = new List<QuizData>();
    int oneStageQuizCnt = GlobalValue.constData.levelCntByOneStage;

    ParseQuizDatas(quizAsset, quizData);
    ParseQuizDatas(samilJeolQuizAsset, samilJeolQuizData);

    // Stages are counted rounding up: 45 quizzes at 10 per stage give 4 full stages plus 1
    // partial, so stageCnt is 5.
    int stageCntWithoutRemain = quizData.Count / oneStageQuizCnt;
    int stageCntWithPossibleRemain = (quizData.Count % oneStageQuizCnt != 0) ? 1 : 0;

    this.stageCnt = stageCntWithoutRemain + stageCntWithPossibleRemain;
    this.quizCnt = quizData.Count;
  }

  /// <summary>
  /// Each line holds number, question, four choice columns and tip, separated by tabs. A line with
  /// fewer than seven columns is logged and ends parsing, so the lines after it are not read.
  /// </summary>
  void ParseQuizDatas(TextAsset textAsset, List<QuizData> list) {
    StringReader reader = new StringReader(textAsset.text);
    while(true) {
      string parsingLine = reader.ReadLine();

      if (parsingLine == null) break;

      string[] splitString = parsingLine.Split('\t');
      if (splitString.Length < 7) {
        Debug.LogError("This Quiz is Length less, Num is " + splitString[0]);
        break;
      }
      // The answer is always column 2. Examples keep file order with empty columns removed, so a
      // non-empty answer is also the first example.
      string[] answers = new string[] { splitString[2], splitString[3], splitString[4], splitString[5] };
      
      var newQuizData = new QuizData();
      // int.Parse throws on a non-numeric first column, which stops InitQuizData.
      newQuizData.quizNum = int.Parse(splitString[0]);
      newQuizData.quizType = QuizType.TextQuiz;
      newQuizData.desc = splitString[1];
      newQuizData.answer = splitString[2];
      newQuizData.examples = GetExamples(answers);
      newQuizData.ansType = GetAnsType(answers);
      newQuizData.tip = splitString[6];

      list.Add(newQuizData);
    }
  }

  public QuizData GetQuizByStageLevel(StageLevel sl) {
    int oneStageQuizCnt = GlobalValue.constData.levelCntByOneStage;

    // Flattened position: with 10 levels per stage, StageLevel(2, 3) reads index 23. Out-of-range
    // indices are clamped to the first or last quiz.
    int quizIdx = sl.stageIdx * oneStageQuizCnt + sl.levelIdx;
    return (quizData[Mathf.Clamp(quizIdx, 0, quizData.Count - 1)]);
  }

  public QuizData GetSamiljeolQuiz(int stageIdx) {
    if (stageIdx < 0 || stageIdx >= samilJeolQuizData.Count) {
      throw new UnityException("Samiljeol StageIdx is not enable!!: " + stageIdx);
    }
    return (samilJeolQuizData[stageIdx]);
  }

  public QuizData GetQuizByQuizNum(QuizDataType quizDataType, int quizNum) {
    var quizDataList = GetQuizDataOrNull(quizDataType);

    // Quiz numbers are one-based list positions rather than a search on quizNum: number 1 reads
    // index 0.
    if (quizNum < 1 || quizNum > quizDataList.Count) {
      throw new UnityException("QuizNum is Wrong!!, QuizNum: " + quizNum);
    }

    return quizDataList[quizNum - 1];
  }

  List<QuizData> GetQuizDataOrNull(QuizDataType quizDataType) {
    switch(quizDataType) {
      case QuizDataType.Normal:
        return quizData;
      case QuizDataType.SamilJeol:
        return samilJeolQuizData;
      default:
        return null;
    }
  }

  AnsType GetAnsType(string[] answers) {
    // A first choice of O or X, in either case, makes an OX quiz without checking the other
    // columns.
    if (answers[0].ToUpper() == "X" || answers[0].ToUpper() == "O") {
      return AnsType.OXAns;
    }
    int emptyCnt = 0;
    for (int i = 0; i < answers.Length; i++) {
      if (answers[i] == string.Empty) {
        emptyCnt++;
      }
    }
    // Otherwise four filled choices make a four-answer quiz and exactly two empty ones a
    // two-answer quiz; any other empty count throws.
    if (emptyCnt == 0) {
      return AnsType.FourAns;
    }
    else if (emptyCnt == 2) {
      return AnsType.TwoAns;
    }
    throw new UnityException("Wrong AnswerType" + emptyCnt);
  }

  string[] GetExamples(string[] answers) {
    List<string> exampleList = new List<string>();
    for (int i = 0; i < answers.Length; i++) {
      if (answers[i] != string.Empty) {
        exampleList.Add(answers[i]);
      }
    }
    return exampleList.ToArray();
  }
}
