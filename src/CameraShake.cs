using UnityEngine;

/// <summary>
/// Shakes its transform while shake (seconds) is above zero, then puts it back and disables
/// itself. Set shake, then enable the component.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shake = 0f;
    public int shakeAmount = 10;
    public float decreaseFactor = 1f;

    private Vector3 originalPos;
    private bool isShaking = false;

    void Update()
    {
        if (shake > 0f)
        {
            if (!isShaking)
            {
                originalPos = transform.localPosition;
                isShaking = true;
            }
            transform.localPosition = new Vector3(
                originalPos.x + Random.Range(-shakeAmount, shakeAmount + 1),
                originalPos.y + Random.Range(-shakeAmount, shakeAmount + 1),
                originalPos.z);
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            if (isShaking)
            {
                transform.localPosition = originalPos;
                isShaking = false;
            }
            shake = 0f;
            enabled = false;
        }
    }
}
