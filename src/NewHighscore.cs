/*
 * Plays a one-shot new-highscore banner. Once the score passes both the stored best and the
 * minimum, Update slides the GUI texture in from startX to messageX while fading it in, holds it,
 * then slides it out to finishX while fading it out. showHighscore arms the banner, started marks
 * a running animation, and startTime anchors every phase to Time.time. A stopped person or a
 * paused game hides it by zeroing alpha.
 */
using UnityEngine;

public class NewHighscore : MonoBehaviour {
    private const float showTime = 1.5f;
    private const float flyTime = 1.2f;

    private const int minHighscore = 1000;

    private const float startX = -1.0f;
    private const float finishX = 1.7f;

    #region SINGLETON

    public static NewHighscore Instance;

    private void Awake() {
        Instance = this;
    }

    #endregion

    private float messageX = 0.25f;

    public AudioClip highscoreSound;

    public bool showHighscore;

    private bool started = false;
    private float currentX = 0.0f, currentAlpha = 0.0f;
    private float startTime = 0.0f;

    private void Start() {
        highscoreSound = SoundsProperties.Instance.highscoreSound;

        // Scales the resting position by the screen ratio; both the fly-in target and the fly-out
        // start read this value.
        messageX *= UISkinManager.ScreenRatio;

        transform.guiTexture.pixelInset = Tools.ScaleRect(transform.guiTexture.pixelInset);

        started = false;
    }

    private void Update() {
        // Re-arms the banner whenever the score is below the minimum, so it can play again after a
        // low score.
        if (StatsController.Instance.Score < minHighscore)
            showHighscore = true;

        if (PersonController.stopped) //angel stopped
            transform.guiTexture.color = new Color(transform.guiTexture.color.r, transform.guiTexture.color.g, transform.guiTexture.color.b, 0);

        if (!PersonController.stopped && !GameController.IsPaused) {
            if (StatsController.Instance.Score > StatsController.Instance.HighestScore && showHighscore && !started && StatsController.Instance.Score > minHighscore) {
                started = true;

                transform.position = new Vector3(startX, transform.position.y, transform.position.z);
                currentX = transform.position.x;
                currentAlpha = 0.0f;

                startTime = Time.time;

                AudioController.PlaySound(highscoreSound);
            }

            if (started) {
                if (Time.time <= startTime + flyTime) {
                    currentX = Mathf.Lerp(startX, messageX, (Time.time - startTime) / (flyTime));
                    // Alpha starts at -2, so the banner stays invisible for most of the flight: -2
                    // + 3t reaches 0 at t = 2/3, about 0.8 s into the 1.2 s flight.
                    currentAlpha = Mathf.Lerp(-2.0f, 1.0f, (Time.time - startTime) / (flyTime));
                }

                // Between flyTime and flyTime + showTime neither branch runs, so the banner keeps
                // its last position and alpha for 1.5 s.
                if (Time.time > startTime + flyTime + showTime) {
                    currentX = Mathf.Lerp(messageX, finishX, (Time.time - startTime - flyTime - showTime) / (flyTime));
                    currentAlpha = Mathf.Lerp(1.0f, -2.0f, (Time.time - startTime - flyTime - showTime) / (flyTime));
                }

                transform.position = new Vector3(currentX, transform.position.y, transform.position.z);
                transform.guiTexture.color = new Color(transform.guiTexture.color.r, transform.guiTexture.color.g, transform.guiTexture.color.b, currentAlpha);

                // After 1.2 + 1.5 + 1.2 = 3.9 s the animation ends, and showHighscore stays false
                // until the score drops below the minimum again.
                if (Time.time > startTime + flyTime + showTime + flyTime) {
                    started = false;
                    showHighscore = false;
                }
            }
        } else transform.guiTexture.color = new Color(transform.guiTexture.color.r, transform.guiTexture.color.g, transform.guiTexture.color.b, 0);
    }

}
