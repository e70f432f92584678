using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quiz countdown on game time: a gauge, the seconds left, the hurry-up warning and the time-out.
/// </summary>
public class GameTimer : MonoBehaviour
{
    [SerializeField]
    private Image timeGauge;
    [SerializeField]
    private Image timeGaugeBg;
    [SerializeField]
    private Text timeText;

    private float totalTime;
    private float remainTime;
    private bool isRunning = false;
    private bool isHurryUp = false;

    public void PreInit()
    {
        timeGauge.color = GlobalValue.constData.gameColor.timeGaugeColor;
        timeGaugeBg.color = GlobalValue.constData.gameColor.timeGaugeBgColor;
        gameObject.SetActive(false);
    }

    public void InitGameTimer(int seconds)
    {
        totalTime = seconds;
        remainTime = seconds;
        isRunning = false;
        isHurryUp = false;
        timeGaugeBg.color = GlobalValue.constData.gameColor.timeGaugeBgColor;
        UpdateTimeView();
    }

    public IEnumerator ShowGameTimer(float delay)
    {
        yield return new WaitForSeconds(delay);

        transform.DOKill(false);
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        yield return transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).WaitForCompletion();
    }

    public void HideGameTimer(float time)
    {
        transform.DOKill(false);

        if (time <= 0f)
        {
            gameObject.SetActive(false);
            return;
        }

        transform.DOScale(Vector3.zero, time).OnComplete(() => gameObject.SetActive(false));
    }

    public void StartTimer()
    {
        isRunning = true;
    }

    public void StopTimer()
    {
        isRunning = false;
    }

    public void RemoveMillisecondTime(double ms)
    {
        remainTime -= (float)(ms / 1000.0);
    }

    void Update()
    {
        if (!isRunning)
        {
            return;
        }

        remainTime -= Time.deltaTime;
        if (remainTime < 0f)
        {
            remainTime = 0f;
        }
        UpdateTimeView();

        if (remainTime <= 0f)
        {
            isRunning = false;
            Singleton<InGameManager>.Instance.OnEndGame(GameEndType.TimeOut);
            return;
        }

        if (!isHurryUp && remainTime <= GlobalValue.constData.hurryUpTimeSec)
        {
            isHurryUp = true;
            timeGaugeBg.color = GlobalValue.constData.gameColor.timeHurryUpBgColor;
            Singleton<InGameManager>.Instance.PlayHurryUpEffect();
        }
    }

    void UpdateTimeView()
    {
        timeGauge.fillAmount = remainTime / totalTime;
        timeText.text = ((int)System.Math.Ceiling(remainTime)).ToString();
    }
}
