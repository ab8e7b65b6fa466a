using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. bgm loops the music, se plays the effects.
/// </summary>
public class Sound : MonoBehaviour {
    public static Sound instance;

    [SerializeField] AudioSource bgm, se;

    [SerializeField] AudioClip topBgm, selectBgm, boxOpenBgm;
    [SerializeField] AudioClip balloon, chance, coin, decision, done, error, get, heart, open, shuffle, stage, stone1, stone2, twins;

    void Awake() {
        instance = this;
    }

    void Start() {
        TOPBGM();
    }

    #region BGM
    public void TOPBGM() { PlayBGM(topBgm); }
    public void SELECTBGM() { PlayBGM(selectBgm); }
    public void BOXOPENBGM() { PlayBGM(boxOpenBgm); }

    /// <summary>
    /// The music that is already playing goes on.
    /// </summary>
    void PlayBGM(AudioClip clip) {
        if (bgm.clip == clip) {
            return;
        }
        bgm.clip = clip;
        bgm.Play();
    }
    #endregion

    #region SE
    public void BALLOON_SE() { se.PlayOneShot(balloon); }
    public void CHANCE_SE() { se.PlayOneShot(chance); }
    public void COIN_SE() { se.PlayOneShot(coin); }
    public void DECISION_SE() { se.PlayOneShot(decision); }
    public void DONE_SE() { se.PlayOneShot(done); }
    public void ERROR_SE() { se.PlayOneShot(error); }
    public void GET_SE() { se.PlayOneShot(get); }
    public void HEART_SE() { se.PlayOneShot(heart); }
    public void OPEN_SE() { se.PlayOneShot(open); }
    public void SHUFFLE_SE() { se.PlayOneShot(shuffle); }
    public void STAGE_SE() { se.PlayOneShot(stage); }
    public void STONE1_SE() { se.PlayOneShot(stone1); }
    public void STONE2_SE() { se.PlayOneShot(stone2); }
    public void TWINS_SE() { se.PlayOneShot(twins); }
    #endregion

    /// <summary>
    /// flag is AppManager's setting: true means the sound is on.
    /// </summary>
    public void muteBgm(bool flag) {
        bgm.mute = !flag;
    }

    public void muteSE(bool flag) {
        se.mute = !flag;
    }
}
