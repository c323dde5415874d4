/*
 * Lazily created audio singleton that owns a background-music channel and a sound-effect channel,
 * each backed by child AudioSource objects. BGM queues clips on two alternating sources against
 * the DSP clock, so Update must run every frame to keep music going. SFX plays one-shots from a
 * cache of loaded clips. The manager also carries the AudioListener and follows the main player in
 * FixedUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioManager : iMono
{
    static AudioManager __instance;
    /// <summary>
    /// Created on first static access. The AudioListener added here makes this object the listener,
    /// and FixedUpdate moves it to the player.
    /// </summary>
    static AudioManager _instance
    {
        get
        {
            if(__instance == null)
            {
                __instance = Game.CreateSystemComponent<AudioManager>("[AudioManager]");
                __instance.gameObject.AddComponent<AudioListener>();
            }
            return __instance;
        }
    }
    BGM _bgm;
    /// <summary>
    /// UpdateBGMStats reads bgm again, but _bgm is already assigned by then, so the getter does not
    /// recurse.
    /// </summary>
    public static BGM bgm
    {
        get
        {
            if (_instance._bgm == null)
            {
                _instance._bgm = new BGM(_instance, "BGM", "BGM/", false, 1);
                AudioManager.UpdateBGMStats();
            }
            return _instance._bgm;
        }
    }
    SFX _sfx;
    public static SFX sfx
    {
        get
        {
            if (_instance._sfx == null)
            {
                _instance._sfx = new SFX("SFX", "SFX/", false, 1f);
                AudioManager.UpdateAudioStats();
            }
            return _instance._sfx;
        }
    }

    public class BGM : Channel
    {
        public AudioManager audioManager;

        public BGM(AudioManager audioManager, string channelName, string path, bool isMute, float defaultValue)
            : base(channelName, path, isMute, defaultValue)
        {
            this.channelName = channelName;
            this.audioManager = audioManager;
        }
        public AudioClip[] clips = new AudioClip[] { };
        AudioSource[] audioSources = new AudioSource[] { };
        string channelName = string.Empty;
        double nextEventTime;
        int flip;
        int source;
        float gapness;
        BgmIds lastBgmId;

        /// <summary>
        /// Repeating the current id is ignored, so the playing music continues. NONE fades out the
        /// sources and clears the clips. A new id fades the old sources out over one second and
        /// schedules the new clip to start one second of DSP time from now.
        /// </summary>
        public void Play(BgmIds id, float gapness = 0f)
        {
            if (this.lastBgmId != id && id != BgmIds.NONE)
            {
                this.gapness = gapness;
                this.lastBgmId = id;
                DestroyAndCreateAS();

                this.clips = new AudioClip[] { AudioManager.GetAudio(id) };

                this.flip = 0;
                this.source = 0;
                nextEventTime = AudioSettings.dspTime + 1f;
            }
            else
            {
                if (id == BgmIds.NONE)
                {
                    DestroyAndCreateAS();
                    this.clips = new AudioClip[] { };
                    this.lastBgmId = BgmIds.NONE;
                }
            }
        }

        /// <summary>
        /// Because flip is clamped at the last index in Update, id plays once and id2 then repeats
        /// indefinitely. Setting lastBgmId to NONE means the next single-id Play always switches
        /// tracks.
        /// </summary>
        public void Play(BgmIds id, BgmIds id2, float gapness = 0f)
        {
            this.gapness = gapness;
            this.lastBgmId = BgmIds.NONE;
            DestroyAndCreateAS();

            this.clips = new AudioClip[] { AudioManager.GetAudio(id), AudioManager.GetAudio(id2) };

            this.flip = 0;
            this.source = 0;
            nextEventTime = AudioSettings.dspTime + 1f;
        }

        /// <summary>
        /// Each existing source fades to zero over one second and then destroys its object. A new
        /// pair of sources is created right away, muted according to the music setting.
        /// </summary>
        public void DestroyAndCreateAS()
        {
            if (audioSources != null)
            {
                audioSources.ToList().ForEach(delegate(AudioSource audioSource)
                {
                    float volFrom = audioSource.volume;
                    float volTo = 0;

                    Common.iTweenChange(audioSource.gameObject, 1f,
                        delegate(float offset)
                        {
                            audioSource.volume = Easing.Linear(volFrom, volTo, offset);
                        },
                        delegate()
                        {
                            GameObject.DestroyObject(audioSource.gameObject);
                        }
                    );
                });
            }
            
            audioSources = new AudioSource[2];

            for (int i = 0; i < 2; i++)
            {
                audioSources[i] = AddChannel(channelName + " #" + i);
                audioSources[i].mute = !PPs.baseData.playerSetting_IsMusicOn;
            }
        }

        /// <summary>
        /// When the DSP clock is within 0.5 s of nextEventTime, the current clip is scheduled to
        /// start exactly then on the other source. For example, a 30 s clip with gapness 0.5 puts
        /// the next start 29.5 s later, so the two sources overlap by 0.5 s.
        /// </summary>
        public void Update()
        {
            if (clips.Length == 0 || clips[flip] == null)
            {
                return;
            }
            double time = AudioSettings.dspTime;
            if (time + 0.5 > nextEventTime)
            {
                audioSources[source].clip = clips[flip];
                audioSources[source].PlayScheduled(nextEventTime);

                nextEventTime += clips[flip].length - this.gapness;

                flip = Mathf.Clamp(flip + 1, 0, clips.Length - 1);
                source = 1 - source;
            }
        }

        protected override void _Mute()
        {
            foreach (var audioSource in audioSources)
            {
                audioSource.mute = true;
            }
        }

        protected override void _UnMute()
        {
            foreach (var audioSource in audioSources)
            {
                audioSource.mute = false;
            }
        }

        /// <summary>
        /// Pitch ramps from 1 to 0 over 0.1 s, and Resume ramps it back from 0 to 1.
        /// </summary>
        public void Pause()
        {
            Common.iTweenChange(audioManager.gameObject, 0.1f,
                delegate(float offset)
                {
                    SetPitch(1 - offset);
                },
                null
            );
        }

        public void Resume()
        {
            Common.iTweenChange(audioManager.gameObject, 0.1f,
                delegate(float offset)
                {
                    SetPitch(offset);
                },
                null
            );
        }

        void SetPitch(float pitch)
        {
            foreach (var audioSource in audioSources)
            {
                audioSource.pitch = pitch;
            }
        }
    }

    /// <summary>
    /// Uses a single source, and PlayOneShot lets overlapping effects play without cutting each
    /// other off.
    /// </summary>
    public class SFX : Channel
    {
        public SFX(string channelName, string path, bool isMute, float defaultValue)
            : base(channelName, path, isMute, defaultValue)
        {
            _audioSource = AddChannel(channelName);
            _audioSource.mute = isMute;
            _audioSource.playOnAwake = false;
        }

        public void Play(SfxIds id)
        {
            if (id == SfxIds.NONE)
            {
                return;
            }
            this.Play(AudioManager.GetAudio(id));
        }

		private void Play(AudioClip audioClip)
		{
			this._audioSource.PlayOneShot(audioClip);
		}

        protected override void _Mute()
        {
            this._audioSource.mute = true;
        }

        protected override void _UnMute()
        {
            this._audioSource.mute = false;
        }
    }
    public abstract class Channel
    {
        protected AudioSource _audioSource;

        string path;
        protected float defaultValue;

        public Channel(string channelName, string path, bool isMute, float defaultValue)
        {
            this.path = path;
            this.defaultValue = defaultValue;
        }
        /// <summary>
        /// Dispatches to the subclass, which sets mute on its own sources.
        /// </summary>
        public void Mute(bool isMute)
        {
            if(isMute)
            {
                _Mute();
            }
            else
            {
                _UnMute();
            }
        }

        protected abstract void _Mute();
        protected abstract void _UnMute();
    }

    /// <summary>
    /// Loads from Resources under "BGM/" plus the enum name on every call, with no caching.
    /// </summary>
    public static AudioClip GetAudio(BgmIds id)
    {
        return Resources.Load("BGM/" + id, typeof(AudioClip)) as AudioClip;
    }
    /// <summary>
    /// Caches each id's clip after the first load, for example SfxIds.UI_GEM_USE from
    /// "SFX/UI_GEM_USE". A null result for a missing clip is cached as well.
    /// </summary>
    public static AudioClip GetAudio(SfxIds id)
    {
        if (_instance.cachedSfx == null)
        {
            _instance.cachedSfx = new Dictionary<SfxIds, AudioClip>();
        }

        if (_instance.cachedSfx.ContainsKey(id))
        {
            return _instance.cachedSfx[id];
        }
        _instance.cachedSfx.Add(id, Resources.Load("SFX/" + id, typeof(AudioClip)) as AudioClip);
        return _instance.cachedSfx[id];
    }
    /// <summary>
    /// Each channel is a new child object at the manager's local origin, so it sits at the
    /// listener's position.
    /// </summary>
    private static AudioSource AddChannel(string name)
    {
        AudioSource ret = new GameObject(name) {
            transform = {
                parent = _instance.transform,
                localPosition = Vector3.zero
            }
        }.AddComponent<AudioSource>();
        
        return ret;
    }
    public static void UpdateBGMStats()
    {
        AudioManager.bgm.Mute(!PPs.baseData.playerSetting_IsMusicOn);
    }
    public static void UpdateAudioStats()
    {
        AudioManager.sfx.Mute(!PPs.baseData.playerSetting_IsAudioOn);
    }

    /// <summary>
    /// Must run each frame, or queued music stops after the last scheduled clip.
    /// </summary>
    void Update()
    {
        AudioManager.bgm.Update();
    }

    /// <summary>
    /// Keeps the listener on the main player's physics transform whenever a player exists.
    /// </summary>
    void FixedUpdate()
    {
        if(Game.GetActivity().playgroundControl != null && Game.GetActivity().playgroundControl.mainPlayerControl != null)
        {
            transform.position = Game.GetActivity().playgroundControl.mainPlayerControl.physicsControl.transform.position;
        }
    }

    public Dictionary<SfxIds, AudioClip> cachedSfx;
}
