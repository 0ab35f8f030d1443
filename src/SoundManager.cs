/*
 * Puts two AudioSources on one new GameObject, one for BGM and jingles and one for effects and
 * voices. When a sound is played, its clip is loaded from Resources/Sounds by the name of its ID.
 */
using UnityEngine;

/// <summary>
/// サウンド管理クラス
/// </summary>
public class SoundManager {

	// BGM・ジングル
	private AudioSource bgmJglSource;

	// 効果音・ボイス
	private AudioSource seVoSource;

	public SoundManager() {
		GameObject gameObject = new GameObject("SoundManager");
		bgmJglSource = gameObject.AddComponent<AudioSource>();
		seVoSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// BGM・ジングル再生（restart でなければ再生中の同じ曲はそのまま）
	/// </summary>
	public void PlayBgmJgl(BgmJglId id, bool restart) {
		// Playback is skipped only when a clip with the same name is already playing and restart
		// is false. Otherwise the clip is reloaded and starts from the beginning, looping.
		if (!restart && bgmJglSource.isPlaying && bgmJglSource.clip.name == id.ToString()) {
			return;
		}
		Play(bgmJglSource, id.ToString(), true);
	}

	public void StopBgmJgl() {
		bgmJglSource.Stop();
	}

	public void PlaySeVo(SeVoId id, bool loop) {
		Play(seVoSource, id.ToString(), loop);
	}

	private void Play(AudioSource source, string name, bool loop) {
		source.clip = Resources.Load<AudioClip>("Sounds/" + name);
		source.loop = loop;
		source.Play();
	}
}
