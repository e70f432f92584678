using UnityEngine;

/// <summary>
/// Tuning values and colours read by the rest of the game through GlobalValue.constData, which is
/// only set after GlobalValue.InitGlobalValues runs.
/// </summary>
public class ConstData : ScriptableObject
{
    [Header("Numerical Setting")]
    public int levelCntByOneStage;          //하나의 스테이지가 가지는 레벨의 개수
    public int levelRewardCntByOneStage;    //레벨을 클리어했을 때, 받는 보상의 크기     
    /// <summary>
    /// A Doing card opens its stage only when the saved star count is at least this value;
    /// otherwise the star-lack popup is shown.
    /// </summary>
    public int gameNeedStar;                //게임을 진행하기 위해 필요한 최소한의 별 개수
    public int gameClearReward;             //게임을 종료할 때 랜덤으로 주어지는 보상의 크기
    public int retryPrice;                  //다시 시도 버튼의 가격
    public int youtubeReward;               //유튜브 보고 보상
    public int playPlusStarCount;           //플레이 구독 별 개수
    public int maxStarGauge;                //최대 별 개수

    [Header("Game Color")]
    public GameColor gameColor;             //게임에서 사용하는 색 종류들
}

/// <summary>
/// Colour set for the title screen and the stage cards; the card views read it when they are
/// filled.
/// </summary>
public class GameColor
{
    public Color mainColor1;                //메인 컬러 1
    public Color mainColor2;                //메인 컬러 2

    public Color titleTextColor;                    //타이틀 텍스트 컬러
    public Color stageClearCardColor;               //스테이지 클리어한 카드 색
    public Color stageClearShadowColor;             //스테이지 클리어한 그림자 색
    public Color stageDoingCardColor;               //현재 진행중인 카드 색
    public Color stageDoingShadowColor;             //현재 진행중인 카드 그림자 색
    public Color stageLockCardColor;                //이전 진행하지 못한 카드 색
    public Color stageLockShadowColor;              //이전 진행하지 못한 카드 그림자 색
    public Color stageLockTextColor;                //이전 진행하지 못한 카드의 텍스트 
    public Color popupBGColor;                      //팝업창의 배경색

    public Color smileColor;                        //스마일 색     
}
