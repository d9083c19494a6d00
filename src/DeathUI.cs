/*
 * Animates the arrest screen. After 0.2 s a slam sound plays once, the panel slides to the screen
 * centre, and after one second the retry button and label appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathUI : MonoBehaviour
{
    float timer;
    RectTransform rectTransform;
    public GameObject retryButton;
    public GameObject busted;
    AudioSource slamsfx;
    bool isPlayed;
    float timeTo = 3;

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        slamsfx = GetComponent<AudioSource>(); 
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 0.2f && !isPlayed)
        {
            slamsfx.Play();
            isPlayed = true;
        }

        // The blend factor timer/3 reaches 1 at three seconds, so from then on the panel sits
        // exactly at the centre.
        rectTransform.position = Vector3.Lerp(rectTransform.position, new Vector3(Camera.main.pixelWidth / 2, Camera.main.pixelHeight / 2, 0), timer/timeTo);

        if(timer> timeTo - 2)
        {
            retryButton.SetActive(true);
            busted.SetActive(true);
        }
    }
}
