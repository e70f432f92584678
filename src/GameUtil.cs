/*
 * Static helpers used across the game. They detect screen size, classify and shuffle quiz answer
 * choices, step through stage/level positions, test bookmarks, and load saved values through ES2.
 * Stage and level arithmetic uses GlobalValue.constData.levelCntByOneStage and the QuizDataManager
 * quiz count. So GlobalValue.InitGlobalValues must have run, and the quiz data must be loaded,
 * before those helpers are called.
 */
using GarmeRen;
using System.Collections.Generic;
using UnityEngine;

public static class GameUtil
{
    //Only X Type
    public static bool IsIphoneX()
    {
        // Exact pixel match on 1125x2436 only. Any other resolution, including the same one
        // rotated to landscape, returns false.
        return Screen.width == 1125 && Screen.height == 2436;
    }

    /// <summary>
    /// True for exactly three portrait resolutions: 1125x2436, 828x1792 and 1242x2688.
    /// </summary>
    public static bool IsIphoneXorXSorXR()
    {
        if(Screen.width == 1125 && Screen.height == 2436)
        {
            return true;
        }

        if(Screen.width == 828 && Screen.height == 1792)
        {
            return true;
        }

        if(Screen.width == 1242 && Screen.height == 2688)
        {
            return true;
        }

        return false;
    }

    public static float GetScaleMatch()
    {
        // Width-to-height ratio decides the value. For example, 1080x1920 gives 0.5625, which
        // returns 1, while 1125x2436 gives about 0.46, which returns 0.
        if((float)Screen.width / Screen.height >= 0.55f)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Four choices give FourAns. Two choices whose first entry is "O" or "X", in any case, give
    /// OXAns; other pairs give TwoAns. Any other count logs every choice and then throws a
    /// UnityException.
    /// </summary>
    public static AnsType GetAnsType(string[] examples)
    {
        switch (examples.Length)
        {
            case 4:
                return AnsType.FourAns;
            case 2:
                if (examples[0].ToUpper() == "O" || examples[0].ToUpper() == "X")
                {
                    return AnsType.OXAns;
                }
                return AnsType.TwoAns;
            default:
                Debug.LogError("AnsType is Wrong!!");
                for (int i = 0; i < examples.Length; i++)
                {
                    Debug.Log("examples[" + i + "]: " + examples[i]);
                }
                break;
        }

        throw new UnityException("AnsType is Wrong!!");
    }
    
    /// <summary>
    /// Returns the index of the first choice that equals ans exactly, with case counted. If none
    /// match, it logs the answer and all choices, then throws.
    /// </summary>
    public static int GetAnswerIdx(string ans, string[] examples)
    {
        for(int i = 0; i < examples.Length; i++)
        {
            if(ans == examples[i])
            {
                return i;
            }
        }

        Debug.LogError("ans is not correct in examples!");
        Debug.LogError("Answer: " + ans);
        for (int i = 0; i < examples.Length; i++)
        {
            Debug.Log("examples[" + i + "]: " + examples[i]);       
        }
        throw new UnityException("Ans not Correct in Examples" + ans);
    }

    //보기들을 섞어준다.
    public static void ShuffleExampels(string[] examples)
    {
        // OX questions are never shuffled; they are rewritten to the fixed order "O", "X". Other
        // lengths that GetAnsType rejects throw before any shuffling.
        if (GetAnsType(examples) == AnsType.OXAns)
        {
            examples[0] = "O";
            examples[1] = "X";
            return;
        }
        

        int min = 0;
        int max = examples.Length - 1;

        //서로의 인덱스를 바꿔주는 방식의 리스트 셔플
        for (int i = max; i > min; i--)
        {
            // Fisher–Yates: j is drawn from 0..i inclusive, because the int max of Random.Range is
            // exclusive, so every permutation is equally likely.
            var j = Random.Range(min, i + 1);
            var temp = examples[i];
            examples[i] = examples[j];
            examples[j] = temp;
        }
    }

    //stageLevel을 집어넣었을때, 다음 stageLevel을 반환하는 함수
    public static StageLevel GetNextStageLevel(StageLevel sl)
    {
        var newSl = sl;

        // With 10 levels per stage, level index 9 of stage 2 becomes stage 3, level 0; level index
        // 4 becomes level 5 of the same stage.
        if (sl.levelIdx + 1 >= GlobalValue.constData.levelCntByOneStage)
        {
            newSl.stageIdx++;
            newSl.levelIdx = 0;
        }
        else
        {
            newSl.levelIdx++;
        }

        return newSl;
    }

    public static bool IsLastLevel(StageLevel sl)
    {
        // Compares the 1-based quiz number of sl with the quiz count. With 10 levels per stage and
        // 25 quizzes, stage 2 level 4 is quiz 25, which gives false; stage 2 level 5 is quiz 26,
        // which gives true.
        if ((sl.stageIdx * GlobalValue.constData.levelCntByOneStage) + (sl.levelIdx + 1)
            > Singleton<QuizDataManager>.Instance.quizData.Count)
        {
            return true;
        }

        return false;
    }

    public static bool IsRewardFull(int endStarCnt, int maxGauge)
    {
        if (endStarCnt >= maxGauge)
        {
            return true;
        }

        return false;
    }

    public static bool IsBookmarkedNum(int quizNum, bool isSamiljeol)
    {
        List<int> nums = Singleton<PlayerPrefsManager>.Instance.GetBookmarkNumList();
        // The two lists are read as parallel arrays. Index i of each describes the same bookmark,
        // so a match needs both the number and the flag to agree.
        List<bool> isSamiljeols = Singleton<PlayerPrefsManager>.Instance.GetBookmarkSamiljeolList();

        for (int i = 0; i < nums.Count; i++)
        {
            if (nums[i] == quizNum && isSamiljeols[i] == isSamiljeol)
            {
                return true;
            }
        }

        return false;
    }

    public static StageLevel GetStageLvelByQuizNum(int quizNum)
    {
        var lvByStage = GlobalValue.constData.levelCntByOneStage;
        // quizNum is 1-based. With 10 levels per stage, quiz 23 maps to stage 2, level 2, and quiz
        // 10 maps to stage 0, level 9.
        return new StageLevel((quizNum - 1) / (lvByStage), (quizNum - 1) % (lvByStage));
    }

    public static bool IsAllClear(StageLevel sl)     //sl이 끝까지 도달한 여부
    {
        var lvByStage = GlobalValue.constData.levelCntByOneStage;
        // Turns sl into a 0-based quiz index. The result is true once that index reaches the quiz
        // count, meaning no quiz exists at that position.
        if (Singleton<QuizDataManager>.Instance.quizData.Count <= sl.stageIdx * lvByStage + sl.levelIdx)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A missing key, or any exception raised while loading, gives defaultT in place of the stored
    /// value.
    /// </summary>
    public static T ES2Load<T>(string identifier, T defaultT)
    {
        if (!ES2.Exists(identifier))
        {
            return defaultT;
        }

        try
        {
            return ES2.Load<T>(identifier);
        }
        catch
        {
            return defaultT;
        }
    }
}
