/*
 * Keeps one sound manager across scenes: the first instance survives through DontDestroyOnLoad and
 * any later copy destroys itself. Effect clips go through PlaySound on one shared source, gated by
 * soundEnabled and scaled by soundVolume, and each public Play method names one clip. Volume is
 * stored in Settings as a step from 0 to 3 and mapped to 0 to 1 by dividing by 3.
 * UpdateSoundVolume cycles that step and turns sound off at step 0. Background music has its own
 * source and starts only while sound is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance; 
    [Header("GamePlay")]
    [SerializeField] private AudioClip ev_Release_Mid;
    [SerializeField] private AudioClip ev_Fireball_Release1;
    [SerializeField] private AudioClip ev_Fireball_Release2;
    [SerializeField] private AudioClip ev_Score_Simple;
    [SerializeField] private AudioClip ev_Score_Perfect1;
    [SerializeField] private AudioClip ev_Score_Perfect2;
    [SerializeField] private AudioClip ev_Score_Perfect3;
    [SerializeField] private AudioClip ev_Score_Perfect4;
    [SerializeField] private AudioClip ev_Score_Perfect5;
    [SerializeField] private AudioClip ev_Score_Perfect6;
    [SerializeField] private AudioClip ev_Score_Perfect7;
    [SerializeField] private AudioClip ev_Score_Perfect8;
    [SerializeField] private AudioClip ev_Score_Perfect9;
    [SerializeField] private AudioClip ev_Score_Perfect10;
    [SerializeField] private AudioClip ev_Score_Bounce;
    [SerializeField] private AudioClip ev_Burn_Start;
    [SerializeField] private AudioClip ev_Coin;
    [SerializeField] private AudioClip ev_GameOver;
    [SerializeField] private AudioClip ev_Border_Ball0;
    [SerializeField] private AudioClip xxx1;
    [SerializeField] private AudioClip tap_ball;
    [SerializeField] private AudioClip ball_Floor;
    [SerializeField] private AudioClip time_out;
    [SerializeField] private AudioClip whistle_chear;
    [Header("Settings")]
    [SerializeField] private AudioClip button_Click;
    [SerializeField] private AudioClip ev_Basket_Spawn;
    [Header("Customize Ball")]
    [SerializeField] private AudioClip ev_Shop_Select;
    [SerializeField] private AudioClip ev_Shop_Locked;
    [SerializeField] private AudioClip ev_Shop_PopUp_Unlocked_Appear;
    [Header("Audio Source")]
    [SerializeField] private AudioSource effectSound;
    [SerializeField] public AudioSource backgroundMusic;
    private List<AudioSource> listLoopAudioSource;
    private float soundVolume = 1.0f;
    private bool soundEnabled = true;
    private bool vibrationEnabled = true;
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
        // Both flags and the volume are copied from Settings whenever an instance wakes; for
        // example, a stored step of 2 gives a volume of 2/3 for PlayOneShot.
        soundEnabled = Settings.SoundEnabled;
        vibrationEnabled = Settings.VibrationEnabled;
        soundVolume = Settings.SoundVolume / 3.0f;
    }

    void Start()
    {
        listLoopAudioSource = new List<AudioSource>();
    }

    void OnAudioStart(string key, object data)
    {
    }

    void OnAudioFinish(string key, object data)
    {
    }

    /// <summary>
    /// The setter stops the effect source only on a change from on to off, and it writes the value
    /// to Settings even when it is unchanged. It does not touch background music;
    /// PlayBackgroundMenu only checks the flag.
    /// </summary>
    public bool SoundEnabled
    {
        get { return soundEnabled; }
        set
        {
            if (soundEnabled != value)
            {
                if (value == false)
                {
                    effectSound.Stop();
                }
            }
            soundEnabled = value;
            Settings.SoundEnabled = value;
        }
    }

    /// <summary>
    /// PlayOneShot lets clips overlap on the single effect source at soundVolume; with sound off,
    /// the clip is dropped, not queued.
    /// </summary>
    void PlaySound(AudioClip audio)
    {
        if (soundEnabled)
        {
            effectSound.PlayOneShot(audio, soundVolume);
        }
    }

    /// <summary>
    /// Steps down by one and wraps below zero to 3: 3, 2, 1, 0, then 3 again, giving volumes 1,
    /// 0.67, 0.33 and 0. Only step 0 falls under 0.1 and turns sound off, which also stops the
    /// effect source through the SoundEnabled setter. Any other step turns sound back on.
    /// </summary>
    public void UpdateSoundVolume()
    {
        float newVolume = Settings.SoundVolume - 1.0f;
        if(newVolume < 0)
        {
            newVolume = 3.0f;
        }
        Settings.SoundVolume = newVolume;
        this.soundVolume = newVolume / 3.0f;
        if(this.soundVolume < 0.1f)
        {
            this.SoundEnabled = false;
        }
        else
        {
            this.SoundEnabled = true;
        }

    }

    /// <summary>
    /// Each Play method below passes one serialized clip to PlaySound, so adding a sound needs a
    /// new field assigned in the Inspector plus a method like these.
    /// </summary>
    public void Play_Whistle_Chear()
    {
        PlaySound(whistle_chear);
    }
    public void Play_Ev_Score_Bounce()
    {
        PlaySound(ev_Score_Bounce);
    }
    public void Play_Ev_Release_Mid()
    {
        PlaySound(ev_Release_Mid);
    }
    public void Play_Ev_Score_Simple()
    {
        PlaySound(ev_Score_Simple);
    }
    public void Play_Ev_Score_Perfect1()
    {
        PlaySound(ev_Score_Perfect1);
    }
    public void Play_Ev_Score_Perfect2()
    {
        PlaySound(ev_Score_Perfect2);
    }
    public void Play_Ev_Score_Perfect3()
    {
        PlaySound(ev_Score_Perfect3);
    }
    public void Play_Ev_Score_Perfect4()
    {
        PlaySound(ev_Score_Perfect4);
    }
    public void Play_Ev_Score_Perfect5()
    {
        PlaySound(ev_Score_Perfect5);
    }
    public void Play_Ev_Score_Perfect6()
    {
        PlaySound(ev_Score_Perfect6);
    }
    public void Play_Ev_Score_Perfect7()
    {
        PlaySound(ev_Score_Perfect7);
    }
    public void Play_Ev_Score_Perfect8()
    {
        PlaySound(ev_Score_Perfect8);
    }
    public void Play_Ev_Score_Perfect9()
    {
        PlaySound(ev_Score_Perfect9);
    }
    public void Play_Ev_Score_Perfect10()
    {
        PlaySound(ev_Score_Perfect10);
    }
    public void Play_Burn_Start()
    {
        PlaySound(ev_Burn_Start);
    }
    public void Play_Ev_Coin()
    {
        PlaySound(ev_Coin);
    }
    public void Play_Ev_GameOver()
    {
        PlaySound(ev_GameOver);
    }
    public void Play_Border_Ball0()
    {
        PlaySound(ev_Border_Ball0);
    }
    public void Play_XXX1()
    {
        PlaySound(xxx1);
    }
    public void Play_Button_Click()
    {
        PlaySound(button_Click);
    }
    public void Play_Ev_Basket_Spawn()
    {
        PlaySound(ev_Basket_Spawn);
    }
    public void Play_Ev_Shop_Select()
    {
        PlaySound(ev_Shop_Select);
    }
    public void Play_Ev_Shop_Locked()
    {
        PlaySound(ev_Shop_Locked);
    }

    public void Play_Ev_Shop_Unlocked_Appear()
    {
        PlaySound(ev_Shop_PopUp_Unlocked_Appear);
    }

    public void Play_FireBall_Release1()
    {
        PlaySound(ev_Fireball_Release1);
    }
    public void Play_FireBall_Release2()
    {
        PlaySound(ev_Fireball_Release2);
    }
    public void Play_Tap_Ball()
    {
        PlaySound(tap_ball);
    }
    public void Play_Ball_Floor()
    {
        PlaySound(ball_Floor);
    }
    public void Play_Time_Out()
    {
        PlaySound(time_out);
    }
    /// <summary>
    /// Music starts only if sound is enabled at the time of the call; turning sound off later
    /// leaves the music playing until StopBackgroundMenu is called.
    /// </summary>
    public void PlayBackgroundMenu()
    {
        if(SoundEnabled)
        {
            backgroundMusic.Play();
        }
    }
    
    public void StopBackgroundMenu()
    {
        if(backgroundMusic.isPlaying)
        {
            backgroundMusic.Stop();
        }
    }
    
}
