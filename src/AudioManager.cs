/*
 * Drives layered background music: a background track plus five per-unit tracks, found in the
 * scene by name, are faded with DOTween toward targets for home, map and battle. Each volume is
 * kept as a relative level times the saved master bgVolume, so Save can rescale all tracks. Init
 * must run once the scene's audio objects exist. It silences them and hands off to InitMusicLogic,
 * which either fades in home music or, in battle, calls UpdateMusic with the last selected unit
 * type. One instance persists across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
public class AudioManager : MonoBehaviour {
	static AudioManager manager;
	public float bgVolume;
	public float clipVolume;
	/// <summary>
	/// Relative target levels, multiplied by bgVolume when written to a source; homeBgVolume 0.2
	/// with bgVolume 0.5 ends at 0.1.
	/// </summary>
	float homeBgVolume = 0.2f;
	float homePlayerVolume = 0.8f;
	float battleBgVolume = 0.2f;
	float battleUnSelectedVolume = 0.2f;
	float battleSelectedVolume = 0.8f;
	float battlePengPengSelectedVolume = 0.6f;
	float mapPlayerVolume = 0.6f;

	AudioSource bgMusic;
	AudioSource normalMusic;
	AudioSource fasterMusic;
	AudioSource jumpMusic;
	AudioSource pengMusic;
	AudioSource snowMusic;

	List<AudioSource> musics = new List<AudioSource>();
	/// <summary>
	/// Unit type last passed to UpdateMusic; -1 means no unit is selected, and the value is
	/// replayed by InitMusicLogic and Save.
	/// </summary>
	int lastType = -1;

	/// <summary>
	/// Returns the surviving instance, creating a GameObject with this component on first use.
	/// </summary>
	public static AudioManager Instance {
		get {
			if (manager == null) {
				manager = new GameObject ("AudioManager").AddComponent<AudioManager> ();
			} 			
			return manager;
		} 	
	}

	public void Awake () {
		// The first instance becomes the singleton and survives scene loads; any later copy, such
		// as one placed in a newly loaded scene, destroys itself.
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		} else if (manager != this) {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	public void Start () {
		Init ();
	}
		
	public void Init () {
		// InitMusicLogic reads Home.userData.penguins on the home level, so user data is loaded
		// first.
		if (Home.userData == null) {
			Home.userData = UserDataManager.GetUserData ();
		}
		bgVolume = PlayerPrefs.GetFloat ("bgVolume", 1);
		clipVolume = PlayerPrefs.GetFloat ("clipVolume", 1);
		// Scenes without a bgMusic object skip setup, and the source fields keep whatever they
		// held before.
		if (GameObject.Find ("bgMusic") == null) {
			return;
		}
		bgMusic = GameObject.Find ("bgMusic").GetComponent<AudioSource> ();
		normalMusic = GameObject.Find ("0Music").GetComponent<AudioSource> ();
		fasterMusic = GameObject.Find ("1Music").GetComponent<AudioSource> ();
		jumpMusic = GameObject.Find ("2Music").GetComponent<AudioSource> ();
		pengMusic = GameObject.Find ("3Music").GetComponent<AudioSource> ();
		snowMusic = GameObject.Find ("4Music").GetComponent<AudioSource> ();
		// The list order makes the index equal the unit type (0 normal, 1 faster, 2 jump, 3 peng,
		// 4 snow), because UpdateMusic and InitMusicLogic index musics by type.
		musics.Clear ();
		musics.Add (normalMusic);
		musics.Add (fasterMusic);
		musics.Add (jumpMusic);
		musics.Add (pengMusic);
		musics.Add (snowMusic);
		// Everything starts silent so the tweens in InitMusicLogic fade in from zero.
		bgMusic.volume = 0;
		foreach (AudioSource source in musics) {
			source.volume = 0;
		}
		InitMusicLogic ();
	}

    // A source's volume relative to bgVolume. With a bgVolume of 0 every source stays silent, and
    // this reads 0.
    float RelativeVolume(AudioSource source)
    {
        return bgVolume > 0 ? source.volume / bgVolume : 0;
    }

    public void SetHomeMusic()
    {
        // Tweens run on volume divided by bgVolume and write back multiplied by it, so targets are
        // relative to the saved master level; with bgVolume 0.5 a target of 0.8 gives 0.4.
        DOTween.To(()=> { return RelativeVolume(bgMusic); }, a => { bgMusic.volume = a * bgVolume; }, homeBgVolume, 3);

        // Only the type-0 track plays at home, and the others fade out over the same three
        // seconds; these tweens carry no id, so the id-based Kill calls in UpdateMusic do not stop
        // them.
        foreach (AudioSource source in musics)
        {
            if (source == normalMusic)
            {
                DOTween.To(()=> { return RelativeVolume(source); }, a => { source.volume = a * bgVolume; }, homePlayerVolume, 3);
            }
            else
            {
                DOTween.To(()=> { return RelativeVolume(source); }, a => { source.volume = a * bgVolume; }, 0, 3);
            }
        }
    }

    public void SetMapMusic()
    {
        DOTween.To(()=> { return RelativeVolume(bgMusic); }, a => { bgMusic.volume = a * bgVolume; }, 0, 3);

        foreach (AudioSource source in musics)
        {
            // The map keeps only the type-2 track, and the background fades fully out.
            if (source == jumpMusic)
            {
                DOTween.To(()=> { return RelativeVolume(source); }, a => { source.volume = a * bgVolume; }, mapPlayerVolume, 3);
            }
            else
            {
                DOTween.To(()=> { return RelativeVolume(source); }, a => { source.volume = a * bgVolume; }, 0, 3);
            }
        }
    }

    public void UpdateMusic(int type)
    {
        // Nothing happens on the home level, and lastType is then left unchanged.
        if (GameController.instance.levelType != LevelType.Home)
        {
            // Empty battle slots are null and dropped; a type that appears twice gets the same
            // target twice, with the second tween replacing the first.
            PenguinData[] battleOrder = Map.battleOrder.Where(a => a != null).ToArray();
            var types = from a in battleOrder select a.type;

            if (GameController.instance.levelType == LevelType.level1_4 || 
                GameController.instance.levelType == LevelType.level1_5 ||
                GameController.instance.levelType == LevelType.level1_6 ||
                GameController.instance.levelType == LevelType.level1_7 ||
                GameController.instance.levelType == LevelType.level1_8)
            {
                if (type != -1)
                {
                    // Random.Range with ints excludes the upper bound, so this yields 0 or 1.
                    int random = Random.Range(0, 2);
                    // Killing by instance id stops an earlier fade on these sources so it cannot
                    // fight the new target; the new tweens reuse the same id.
                    DOTween.Kill(pengMusic.GetInstanceID());
                    DOTween.Kill(snowMusic.GetInstanceID());
                    if (random == 0)
                    {
                        pengMusic.volume = 0;
                        // SetUpdate(true) runs the fade on unscaled time, so it proceeds while
                        // Time.timeScale is 0.
                        DOTween.To(()=> { return RelativeVolume(snowMusic); }, a => { snowMusic.volume = a * bgVolume; }, 0.2f, 2).SetId(snowMusic.GetInstanceID()).SetUpdate(true);
                    }
                    else if (random == 1)
                    {
                        snowMusic.volume = 0;
                        DOTween.To(()=> { return RelativeVolume(pengMusic); }, a => { pengMusic.volume = a * bgVolume; }, 0.2f, 2).SetId(pengMusic.GetInstanceID()).SetUpdate(true);
                    }
                    else {
                        pengMusic.volume = 0;
                        snowMusic.volume = 0;
                    }

                }
            }

            // pengMusic and snowMusic are musics[3] and musics[4], so when type 3 or 4 is in the
            // battle order this loop kills the random fade above and sets its own target. With
            // type 1 and battle types {0,1,3}, musics[0] and musics[3] go to 0.2 and musics[1]
            // goes to 0.8; with type 3 selected, musics[3] would go to 0.6.
            foreach (int unitType in types)
            {
                float targetVolume = 0;
                if (unitType != type)
                {
                    targetVolume = battleUnSelectedVolume;
                }
                else {
                    targetVolume = battleSelectedVolume;
                    if (type == 3)
                    {
                        targetVolume = battlePengPengSelectedVolume;
                    }
                }
                // unitType indexes musics directly, so it must lie in 0..4.
                DOTween.Kill(musics[unitType].GetInstanceID());
                DOTween.To(()=> { return RelativeVolume(musics[unitType]); }, a => { musics[unitType].volume = a * bgVolume; },
                    targetVolume, 2).SetId(musics[unitType].GetInstanceID()).SetUpdate(true);
            }

            lastType = type;

        }

    }

	public void InitMusicLogic () {
		if (GameController.instance.levelType == LevelType.Home) {
			DOTween.To(()=> { return RelativeVolume(bgMusic); }, a => { bgMusic.volume = a * bgVolume;}, homeBgVolume, 3);

			var types = from a in Home.userData.penguins select a.type;
			// The type-0 track fades in once per owned type-0 penguin, each time to the same
			// target; with none owned, only the background plays.
			foreach (int unitType in types) {
				if (unitType == 0) {
					DOTween.To(()=> { return RelativeVolume(musics[unitType]); }, a => { musics[unitType].volume = a * bgVolume;}, homePlayerVolume, 3);
				}
			}
		} else {
			DOTween.To(()=> { return RelativeVolume(bgMusic); }, a => { bgMusic.volume = a * bgVolume;}, battleBgVolume, 3).SetUpdate(true);
			// Replays the last selection so that re-entering a battle scene restores the per-unit
			// mix.
			UpdateMusic (lastType);
		}
	}

	public void Save () {
		PlayerPrefs.SetFloat ("bgVolume", bgVolume);
		PlayerPrefs.SetFloat ("clipVolume", clipVolume);
		PlayerPrefs.Save ();
		// Reapplying the targets rescales the current volumes to the new bgVolume. With bgVolume
		// changed from 1 to 0.5 and the background at 0.2, RelativeVolume reads 0.4, and the tween
		// brings it back to 0.2 relative, written as 0.1.
		InitMusicLogic ();
		UpdateMusic (lastType);
	}


}
