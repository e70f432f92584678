/*
 * Game-wide state. InitGlobalValues copies the inspector ConstData asset into static constData, so
 * it must run before anything reads GlobalValue.constData.
 */
using UnityEngine;

//게임의 전역변수를 위한 것
public class GlobalValue : Singleton<GlobalValue> {

    public ConstData constDataAsset;             //게임 상수
    public static ConstData constData;

    public static StageLevel currStageLevel = new StageLevel(0, 0);

    public static InGameType inGameType;

    public static int bookmarkQuizNum;
    public static bool bookmarkIsSamiljeol;

    public  void InitGlobalValues()
    {
        constData = constDataAsset;
    }

}
