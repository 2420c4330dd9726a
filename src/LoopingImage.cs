/*
 * Scrolls the RawImage texture each frame by moving its uvRect position by speed per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopingImage : MonoBehaviour
{
    [SerializeField] private RawImage image;
    [SerializeField] private Vector2 speed;
    private void Update()
    {
        image.uvRect = new Rect(image.uvRect.position + speed * Time.deltaTime, image.uvRect.size);
    }
}
