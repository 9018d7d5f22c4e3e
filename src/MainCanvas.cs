/*
 * Points the canvas at the scene's main camera, then destroys the menu camera object.
 */
using UnityEngine;

public class MainCanvas: MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;
    [SerializeField]
    private GameObject menuCamera;

    void Awake()
    {
        canvas.worldCamera = Camera.main;
        DestroyImmediate(menuCamera);
    }
}
