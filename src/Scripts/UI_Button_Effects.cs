/*
 * Adds press feedback to a button. A background particle system runs faster while held, and a
 * banner scales up on press and eases back after release or exit. A glow image pulses its alpha in
 * an endless yoyo, and a click sweeps a shine effect across once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using DG.Tweening;

public class UI_Button_Effects : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler {
    [SerializeField]
    private ParticleSystem back_particle;
    [SerializeField]
    private RectTransform banner_rect;

    [Space (20)]
    [SerializeField]
    private bool animate_glow;
    [SerializeField]
    private UnityEngine.UI.Image glow;

    [Space (20)]
    [SerializeField]
    private ShineEffector shine_effect;

    [Space(20)]
    [SerializeField]
    private float to_scale = 1.2f;
    [SerializeField]
    private float normal_scale = 1.0f;
    [SerializeField]
    private float maxAlpha = 0.7f;
    [SerializeField]
    private float minAlpha = 0.7f;

    void OnEnable()
    {
        Set_Particle_Params(1.0f);
        back_particle.Play();

        //glow alpha animation
        Color newColor = glow.color;
        newColor.a = minAlpha ;
        glow.color = newColor;

        // Killing the glow's tweens before starting a new infinite loop keeps loops from stacking;
        // every handler below does the same.
        glow.DOKill();
        glow.DOFade(maxAlpha, 1.0f).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {
    }

    private void Set_Particle_Params (float simul_speed)
    {
        var main = back_particle.main;
        main.simulationSpeed = simul_speed;
    }

    public void OnPointerDown(PointerEventData eventData) {
        // The particles run five times faster while pressed; up and exit set them back to 1.
        Set_Particle_Params(5.0f);

        banner_rect.DOScale(to_scale, 0.05f);

        //glow alpha animation
        if (animate_glow) {
            Color newColor = glow.color;
            newColor.a = minAlpha;
            glow.color = newColor;

            glow.DOKill();
            glow.DOFade(maxAlpha, 0.3f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        Set_Particle_Params(1.0f);

        // The 0.3 second delay keeps the enlarged banner visible after a quick tap.
        banner_rect.DOScale(normal_scale, 0.1f).SetDelay(0.3f);

        //glow alpha animation
        Color newColor = glow.color;
        // Alpha drops to 0 so the pulse restarts from invisible toward maxAlpha at the slower 1
        // second rate.
        newColor.a = 0f;
        glow.color = newColor;

        glow.DOKill();
        glow.DOFade(maxAlpha, 1.0f).SetLoops(-1, LoopType.Yoyo);
    }

    public void OnPointerExit(PointerEventData eventData) {
        Set_Particle_Params(1.0f);

        banner_rect.DOScale(normal_scale, 0.1f).SetDelay(0.3f);

        //glow alpha animation
        Color newColor = glow.color;
        newColor.a = 0f;
        glow.color = newColor;

        glow.DOKill();
        glow.DOFade(maxAlpha, 1.0f).SetLoops(-1, LoopType.Yoyo);
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
        // Each click resets the offset to -0.5 and then tweens it to 0.5 over 0.5 seconds,
        // restarting the sweep.
        shine_effect.YOffset = -0.5f;
        DOTween.To(() => { return shine_effect.YOffset; }, x => { shine_effect.YOffset = x; }, 0.5f, 0.5f);
    }
}
