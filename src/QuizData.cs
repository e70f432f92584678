/// <summary>
/// Holds one quiz: its number, types, question text, tip, answer, choices and an optional image
/// path. The answer is stored as text, and GetAnswerIdx finds its position among the examples, so
/// it must be called after any shuffle to match the order shown. The three dummy builders fill
/// four-choice, two-choice and OX text samples, with the answer among the choices, and shuffle them
/// in place without changing quizNum.
/// </summary>
public struct QuizData
{
	public int quizNum;
	public QuizType quizType;
	public AnsType ansType;
	public string desc;
	public string tip;
	public string answer;

	public string[] examples;

	//이미지가 없을 수 도 있으니. 할당에서는 문제가 생기지 않지만 접근시 NULL이 되서 터짐. 해당오류 처리를 위해서
	// 아래처럼 Default 할당을 해놈
    public string imgPath;

    public QuizData(int quizNum, QuizType quizType, AnsType ansType, string desc, string tip, string answer, string[] examples, string imgPath = "")
    {
        this.quizNum = quizNum;
        this.quizType = quizType;
        this.ansType = ansType;
        this.desc = desc;
        this.tip = tip;
        this.answer = answer;
        this.examples = examples;
        this.imgPath = imgPath;
    }

    public int GetAnswerIdx()
    {
        return GameUtil.GetAnswerIdx(this.answer, this.examples);
    }

    public void CreateTextFourQuizDummyData()
    {
        quizType = QuizType.TextQuiz;
        ansType = AnsType.FourAns;
        desc = "이것은 4지선다 퀴즈이다";
        tip = "4지선다 팁";
        answer = "정답";
        // The answer string must equal one choice exactly for GetAnswerIdx to find it.
        examples = new string[4] { "오답1", "오답2", "오답3", "정답" };
        imgPath = string.Empty;

        GameUtil.ShuffleExampels(examples);
    }

    public void CreateTextTwoQuizDummyData()
    {
        quizType = QuizType.TextQuiz;
        ansType = AnsType.TwoAns;
        desc = "이것은 2지선다 퀴즈이다";
        tip = "2지선다 팁";
        answer = "정답";
        examples = new string[2] { "오답1", "정답" };
        imgPath = string.Empty;

        GameUtil.ShuffleExampels(examples);
    }

    public void CreateTextOXQuizDummyData()
    {
        quizType = QuizType.TextQuiz;
        ansType = AnsType.OXAns;
        desc = "이것은 OX 퀴즈이다";
        tip = "OX 팁";
        answer = "O";
        examples = new string[2] { "O", "X" };
        imgPath = string.Empty;

        GameUtil.ShuffleExampels(examples);
    }
}
