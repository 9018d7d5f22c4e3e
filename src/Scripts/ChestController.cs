/*
 * Runs a UI chest reward sequence. Show plays the chest's start clip and then a shake, and Open
 * plays the blow clip. About 1.25 seconds after Open, it bursts particles and flies red and/or
 * green chips out to their slots, then sweeps them into collection points. Reset hides the chips
 * and score texts and returns them and the chest to their starting state. Start records each
 * chip's anchored position so Reset can put chips back after the tweens move them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.Serialization;

public class ChestController : MonoBehaviour {

    #pragma warning disable 649
    [SerializeField]
    private Animation chestAnimation;
    [SerializeField]
    private ParticleSystem chestParticleSystem;

    [Space]
    [SerializeField]
    private RectTransform[] redChipsRects;
    [SerializeField]
    private RectTransform[] greenChipsRects;
    [SerializeField]
    private RectTransform[] destinationRects;

    [SerializeField]
    private Text redScoreText;
    [SerializeField]
    private Text greenScoreText;

    private Vector3[] redChipsInitialPositions;
    private Vector3[] greenChipsInitialPosition;

    [SerializeField]
    private Transform redChipsCollect;
    [SerializeField]
    private Transform greenChipsCollect;
    #pragma warning restore 649

    void Start() {
        redChipsInitialPositions = new Vector3[redChipsRects.Length];
        
        for (int i = 0; i < redChipsRects.Length; i++) {
            redChipsInitialPositions[i] = redChipsRects[i].anchoredPosition;
        }

        greenChipsInitialPosition = new Vector3[greenChipsRects.Length];

        for (int i = 0; i < greenChipsRects.Length; i++) {
            greenChipsInitialPosition[i] = greenChipsRects[i].anchoredPosition;
        }
    }

    /// <summary>
    /// The counts are written at once, but the texts stay hidden until a reward coroutine enables
    /// them. StopAllCoroutines also cancels any running show, open or reward sequence on this
    /// component, so a second Open restarts from the blow clip.
    /// </summary>
    public void Open(int redCount, int greenCount) {
        greenScoreText.text = greenCount.ToString();
        redScoreText.text = redCount.ToString();

        StopAllCoroutines();
        StartCoroutine(OpenCoroutine(redCount, greenCount));
    }

    public void Show(float delay) {
        StartCoroutine(ShowCoroutine(delay));
    }

    public void Reset() {
        // Lets Reset run before Unity has called Start by capturing chip positions on demand. Only
        // the green array is checked because Start fills both together.
        if (greenChipsInitialPosition == null) {
            Start();
        }

        greenScoreText.enabled = false;
        redScoreText.enabled = false;

        // The reward coroutines fade these texts and the chip images to zero alpha, so Reset
        // restores full opacity here and white on each chip below.
        greenScoreText.color = new Color(greenScoreText.color.r, greenScoreText.color.g, greenScoreText.color.b, 1f);
        redScoreText.color = new Color(redScoreText.color.r, redScoreText.color.g, redScoreText.color.b, 1f);

        greenScoreText.rectTransform.anchoredPosition = new Vector2(0f, -10f);
        redScoreText.rectTransform.anchoredPosition = new Vector2(0f, -10f);

        for (int i = 0; i < greenChipsRects.Length; i++) {
            greenChipsRects[i].GetComponent<Image>().color = Color.white;
            greenChipsRects[i].anchoredPosition = greenChipsInitialPosition[i];
            greenChipsRects[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < redChipsRects.Length; i++) {
            redChipsRects[i].GetComponent<Image>().color = Color.white;
            redChipsRects[i].anchoredPosition = redChipsInitialPositions[i];
            redChipsRects[i].gameObject.SetActive(false);
        }

        chestAnimation["chest_start"].normalizedTime = 0f;
        // Rewinds the start clip and gives it speed -1 before playing. ShowCoroutine sets the
        // speed back to 1 before playing it forward.
        chestAnimation["chest_start"].speed = -1f;
        chestAnimation.Stop();
        chestAnimation.Play("chest_start");
    }

    IEnumerator GreenChipReward(float delay) {
        yield return new WaitForSeconds(delay);

        greenScoreText.enabled = true;
        greenScoreText.rectTransform.DOLocalMoveY(325f, 0.8f).SetEase(Ease.OutQuart);
        for (int i = 0; i < greenChipsRects.Length; i++) {
            greenChipsRects[i].gameObject.SetActive(true);
            // Chip i flies to destinationRects[i], so destinationRects needs at least as many
            // entries as this chip array. The random 1 to 1.5 second duration staggers the
            // arrivals.
            greenChipsRects[i].DOLocalMove(destinationRects[i].localPosition, Random.Range(1f, 1.5f)).SetEase(Ease.OutExpo);
        }

        // After this 0.8 second wait, every fly-out tween is still running, since the shortest
        // lasts 1 second. DOKill cuts it short so the collect move does not fight it.
        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < greenChipsRects.Length; i++) {
            greenChipsRects[i].DOKill();

            greenChipsRects[i].DOMove(greenChipsCollect.position, 0.7f).SetEase(Ease.OutCubic);
            greenChipsRects[i].GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(0.4f);

            // Staggers chips into the collect point; with 5 chips the last starts 0.2 to 0.48
            // seconds after the first. Each image fades over 0.2 seconds, beginning 0.4 seconds
            // into its 0.7 second move.
            yield return new WaitForSeconds(Random.Range(0.05f, 0.12f));
        }

        greenScoreText.DOFade(0f, 0.2f);
    }

    IEnumerator RedChipReward(float delay) {
        yield return new WaitForSeconds(delay);

        redScoreText.enabled = true;
        redScoreText.rectTransform.DOLocalMoveY(325f, 0.8f).SetEase(Ease.OutQuart);
        for (int i = 0; i < redChipsRects.Length; i++) {
            redChipsRects[i].gameObject.SetActive(true);
            redChipsRects[i].DOLocalMove(destinationRects[i].localPosition, Random.Range(1f, 1.5f)).SetEase(Ease.OutExpo);
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < redChipsRects.Length; i++) {
            redChipsRects[i].DOKill();

            redChipsRects[i].DOMove(redChipsCollect.position, 0.7f).SetEase(Ease.OutCubic);
            redChipsRects[i].GetComponent<Image>().DOFade(0f, 0.2f).SetDelay(0.4f);

            yield return new WaitForSeconds(Random.Range(0.05f, 0.12f));
        }

        redScoreText.DOFade(0f, 0.2f);
    }

    IEnumerator OpenCoroutine (int r, int g) {
        chestAnimation.Stop();
        chestAnimation.Play("chest_blow");

        yield return new WaitForSeconds(1.25f);

        chestParticleSystem.Play();

        // If only g is nonzero, only green chips fly; if only r is nonzero, only red. If both are
        // nonzero, red starts at once and green 2 seconds later. If both are zero, only the
        // particles play.
        if(g != 0 && r == 0) {
            StartCoroutine(GreenChipReward(0f));
        }
        else if(r != 0 && g == 0) {
            StartCoroutine(RedChipReward(0f));
        }
        else if(r != 0 && g != 0) {
            StartCoroutine(RedChipReward(0f));
            StartCoroutine(GreenChipReward(2f));
        }
    }

    IEnumerator ShowCoroutine(float delay) {
        yield return new WaitForSeconds(delay);

        // Reset leaves this clip at speed -1, so forward speed is restored here. One second later
        // the shake clip is played.
        chestAnimation["chest_start"].speed = 1f;
        chestAnimation.Play("chest_start");

        yield return new WaitForSeconds(1f);

        chestAnimation.Play("chest_shake");
    }
}
