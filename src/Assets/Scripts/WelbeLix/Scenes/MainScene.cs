/*
 * Fades in the scene: Awake makes the overlay opaque black, and Start tweens only its alpha
 * (SetOptions(true)) from 1 to 0 linearly over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainScene : MonoBehaviour
{
    [SerializeField]
    private RawImage blackImage;

    private void Awake()
    {
        blackImage.color = new Color(0, 0, 0, 1);
    }

    private void Start()
    {
        DOTween.To(() => blackImage.color, x => blackImage.color = x, new Color(1, 1, 1, 0), .5f)
            .SetOptions(true)
            .SetEase(Ease.Linear);
    }
}
