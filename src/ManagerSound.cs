/*
 * Plays background music and one-shot sound effects loaded from Resources paths. Every loaded clip
 * is cached, and every path that failed to load goes into a miss list so it is not requested
 * again. Music and effects both fetch clips through GetSound, which runs as a coroutine and hands
 * the clip back in a CoroutineParam. Each frame, Update copies the MusicSet and SoundSet
 * PlayerPrefs values into MusicOn and SoundOn. Those settings mute the music source and the
 * sources in _allSoundSource. Initialize maps UISound values to resource paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.Managers;

public class ManagerSound : ToolSingleton<ManagerSound> 
{
    AudioSource audiosource;		//背景音乐的源
	bool musicOn = true;			//背景音乐的开关
	bool soundOn = true;			//音效的开关

	//公布属性
	public bool SoundOn   
	{
		get {return soundOn;}
		set {
			if(soundOn != value)
			{
				soundOn = value;

				//删除所有因为读取意外失败而未删掉的建立在系统层面上的组件
				while(_allSoundSource.Remove(null)){}
				// The loop above removes null entries one at a time until Remove finds none left,
				// so each source reached here can be muted.
				for(int i = 0;i<_allSoundSource.Count;i++)
				{
					_allSoundSource[i].mute = !soundOn;//mute意思是静音 转意下
				}
			}
		}
	}
	public bool MusicOn //播放状态也显示在此
	{
        get { return musicOn; }
		set {
			if(musicOn != value)
			{
				musicOn = value;

                // Before any music has been set there is no source; a later source copies musicOn
                // when it is created.
                if (audiosource != null)
                {
                    audiosource.mute = !musicOn;
                }
			}
		}
	}
	List<AudioSource> _allSoundSource = new List<AudioSource>();//所有播放音效的source

    public override void Awake()
    {
        base.Awake();

        Initialize();
    }
	//系统调用
	public void Initialize()
	{
		//初始化map表 对应资源名
		map_uiSound.Clear();
        // The map is cleared first, so calling Initialize again does not throw on duplicate keys
        // in Add.
        map_uiSound.Add(UISound.UI_Button_Click, "Sound/ui/button");
        map_uiSound.Add(UISound.UI_Click_Enter, "Sound/ui/button2");
        map_uiSound.Add(UISound.UI_Close_Panel, "Sound/ui/panelclose");
        map_uiSound.Add(UISound.UI_Military_Upgrade, "Sound/ui/upgrade");
	}

	#region 播音逻辑
	//加载音频剪辑并在游戏物体上播放
	List<string> _list_unexist = new List<string>();//不存在的总列表
	Dictionary<string ,AudioClip> _dicAudioClip = new Dictionary<string, AudioClip>();//所有已存在的，整理成map表

	/// <summary>
	/// 加载获得音频剪辑的协程
	/// </summary>
	/// <returns></returns>
	Coroutine GetSound(string fileName, CoroutineParam result)
	{
		return CoroutineManager.StartCoroutine(this.GetSound_Impl(fileName , result));
	}

	IEnumerator GetSound_Impl(string fileName , CoroutineParam result)
	{
		AudioClip audioclip = null;

		//先看已经0不存在的部分中有没有
		if(_list_unexist.Contains(fileName))//不存在已保存的列表
		{
			// A miss is remembered for the life of this object, so a clip added to Resources later
			// is never retried.
			yield break;
		}
		//再看已存在的部分中有没有
		if(_dicAudioClip.ContainsKey(fileName))//找到
		{
			audioclip = _dicAudioClip[fileName];
		}
		else//均未找到 开启协程加载yield return 
		{
			CoroutineParam cop = new CoroutineParam();
			// LoadResource loads synchronously inside its coroutine, so execution resumes here
			// only after the load has finished.
			yield return ManagerResource.GetInstance().LoadResource(fileName, cop);

			audioclip = (AudioClip)cop.myParam;
			//未找到 加入不存在列表 跳出
			if(audioclip == null)
			{
				_list_unexist.Add(fileName);
				yield break;
			}
			// 存储
			if(!_dicAudioClip.ContainsKey(fileName))
			{
                // Two overlapping requests for the same path can both reach this point, so the key
                // is checked before Add.
                _dicAudioClip.Add(fileName, audioclip);
			}
		}
		// On a miss result.myParam stays null, which callers treat as no sound.
		result.myParam = audioclip;		
	}

    #region  背景音乐
    /// <summary>
    /// 背景音乐
    /// </summary>
    public void SetBackgroundMusic(string fileName)
    {
        CoroutineManager.StartCoroutine(this.SetBackgroundMusic_impl( fileName));	
    }

    IEnumerator SetBackgroundMusic_impl(string fileName)
    {
        AudioClip backgroundMusic;
        
        CoroutineParam cop = new CoroutineParam();
        yield return this.GetSound(fileName, cop);
        backgroundMusic = (AudioClip)cop.myParam;

        //未能读取
		if(backgroundMusic == null)
		{			
			yield break;
		}
		// Each new track replaces the old one by destroying the previous BackgroundMusic object,
		// not by swapping its clip.
		if(audiosource != null)
		{
			Destroy(audiosource.gameObject);
		}
		GameObject audiosourceOb = new GameObject("BackgroundMusic");

		audiosource = audiosourceOb.AddComponent<AudioSource>();
		audiosource.rolloffMode = AudioRolloffMode.Linear;
		audiosource.clip = backgroundMusic;
		audiosource.volume = 1;
		audiosource.loop = true;
		// Copying the mute state means a track started while music is off stays silent until
		// MusicOn turns true.
		audiosource.mute = !musicOn;
		audiosource.Play();
    }
    #endregion
    #region  音效
    Dictionary<UISound, string> map_uiSound = new Dictionary<UISound, string>();
    public void PlaySound(UISound ui_sound)
    {
        // A UISound value with no entry from Initialize plays nothing.
        if(!map_uiSound.ContainsKey(ui_sound))
        {
            return;
        }
        PlaySound(map_uiSound[ui_sound]);
    }
    public void PlaySound(string fileName,GameObject parent = null)
    {
        CoroutineManager.StartCoroutine(this.PlaySound_impl(fileName, parent));	
    }

    IEnumerator PlaySound_impl(string fileName, GameObject parent)
    {
        AudioClip sound;

        CoroutineParam cop = new CoroutineParam();
        yield return this.GetSound(fileName, cop);
        sound = (AudioClip)cop.myParam;
        //未读取到声音文件
        if(sound == null || !soundOn)
		{		
			// SoundOn is read only once the clip has loaded, so turning it off does not cut short
			// an effect that is already playing.
			yield break;
		}else{
            //主要播放
            if(parent != null)
            {
                GameObject obj = new GameObject("Sound");
                obj.transform.parent = parent.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localEulerAngles = Vector3.zero;

                AudioSource source = obj.AddComponent<AudioSource>();
                source.loop = false;
                source.clip = sound;
                source.volume = 1;
                source.Play();
                // The object outlives its clip by 0.1 seconds; for example, a 2-second clip is
                // destroyed after 2.1 seconds.
                Destroy(obj, sound.length + 0.1f);
            }else
            {
                // Without a parent, the clip goes to NGUITools.PlaySound and no object is created
                // here.
                NGUITools.PlaySound(sound);
            }
       }
    }
    #endregion
    #region 集成
    /// <summary>
    /// The setters act only when a value changes, so rereading PlayerPrefs each frame mutes or
    /// unmutes once per change. A missing key counts as 1, so both settings start on.
    /// </summary>
    void Update()
	{
        //集成
        MusicOn = PlayerPrefs.GetInt("MusicSet", 1) > 0;
        SoundOn = PlayerPrefs.GetInt("SoundSet", 1) > 0;
    }
    #endregion 集成
    #endregion 播音逻辑
}
