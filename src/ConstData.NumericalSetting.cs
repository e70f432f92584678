using UnityEngine;

/// <summary>
/// Tuning values and colours read by the rest of the game through GlobalValue.constData, which is
/// only set after GlobalValue.InitGlobalValues runs.
/// </summary>
public partial class ConstData : ScriptableObject
{
    [Header("Numerical Setting")]
    public int levelRewardCntByOneStage;    //레벨을 클리어했을 때, 받는 보상의 크기     
    public int gameClearReward;             //게임을 종료할 때 랜덤으로 주어지는 보상의 크기
    public int retryPrice;                  //다시 시도 버튼의 가격
    public int youtubeReward;               //유튜브 보고 보상
    public int playPlusStarCount;           //플레이 구독 별 개수
    public int maxStarGauge;                //최대 별 개수
}

/// <summary>
/// Popup colour; the rest of the palette is in ConstData.cs.
/// </summary>
public partial class GameColor
{
    public Color popupBGColor;                      //팝업창의 배경색
}
