/*
 * Plays music and sound effects from Resources paths through one lazily created instance whose
 * audio components live on a persistent game object. Clips are loaded once per path and cached.
 * Effects use a per-path pool of AudioSources that grows when no idle source can be reused, while
 * music uses one looping source. A per-path paused marker keeps paused sources from being reused
 * until a stop clears it. The mute flag is pushed to every source and copied into new ones.
 */
using Configs;
using System;
using System.Collections.Generic;
using static Utils.GameObjectUtil;

namespace Sounds {
  public class SoundManager {
    private static SoundManager instance;

    public static SoundManager Instance {
      get {
        if (instance == null) {
          instance = new SoundManager();
        }
        return instance;
      }
    }

    /// <summary>
    /// Clip cache keyed by resource path, filled by GetAudioClip; entries are never removed.
    /// </summary>
    private Dictionary<string, UnityEngine.AudioClip> pathToAudioClip = new Dictionary<string, UnityEngine.AudioClip>();
    /// <summary>
    /// Every effect source created for a path; PlayFx takes one out and re-adds it at the end, and
    /// nothing else removes sources.
    /// </summary>
    private Dictionary<string, List<UnityEngine.AudioSource>> pathToFxSources = new Dictionary<string, List<UnityEngine.AudioSource>>();
    /// <summary>
    /// Only key presence matters: a path is present once PauseFx has paused one of its sources,
    /// until a StopFx clears it.
    /// </summary>
    private Dictionary<string, bool> pathToPaused = new Dictionary<string, bool>();

    private UnityEngine.AudioSource trackSource;
    private string trackResourcePath;
    private bool isMuted;

    /// <summary>
    /// Adds the listener and the music source once, when the singleton is built.
    /// </summary>
    private SoundManager() {
      PersistentGameObject.AddComponent<UnityEngine.AudioListener>();
      trackSource = PersistentGameObject.AddComponent<UnityEngine.AudioSource>();
    }

    /// <summary>
    /// 指定したパスの音声ファイルがエフェフェクト音として再生中かどうかを取得する
    /// </summary>
    /// <param name="resourcePath"></param>
    /// <returns></returns>
    public bool IsPlayingFx(string resourcePath) {
      if (pathToFxSources.ContainsKey(resourcePath)) {
        var sources = pathToFxSources[resourcePath];
        for (var i = 0; i < sources.Count; i++) {
          if (sources[i].isPlaying) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// エフェクト音を再生する
    /// 同じエフェクト音の再生が許容される
    /// </summary>
    public void PlayFx(string resourcePath, bool loop = false) {
      UnityEngine.AudioSource source = null;
      var sources = pathToFxSources.ContainsKey(resourcePath) ? pathToFxSources[resourcePath] : null;
      if (sources == null) {
        sources = new List<UnityEngine.AudioSource>();
        pathToFxSources[resourcePath] = sources;
      }
      else {
        // An idle source is reused only when the path has no pause marker, because a paused source
        // also reports isPlaying false and must not be restarted with a new clip.
        for (var i = 0; i < sources.Count; i++) {
          if (!sources[i].isPlaying && !pathToPaused.ContainsKey(resourcePath)) {
            source = sources[i];
            // Removed here and re-added below, so the reused source ends up last in the list.
            sources.RemoveAt(i);
            break;
          }
        }
      }
      if (source == null) {
        source = PersistentGameObject.AddComponent<UnityEngine.AudioSource>();
        // New sources take the current mute state; later changes reach them through IsMuted.
        source.mute = isMuted;
      }
      source.clip = GetAudioClip(resourcePath);
      source.loop = loop;
      source.Play();

      sources.Add(source);
    }

    /// <summary>
    /// エフェクト音を単発再生する
    /// 同じエフェクト音が再生中の場合、重ねて再生されることはない
    /// </summary>
    public void PlayFxSingle(string resourcePath) {
      if (!IsPlayingFx(resourcePath)) {
        PlayFx(resourcePath, false);
      }
    }

    public void StopFx() {
      foreach (KeyValuePair<string, List<UnityEngine.AudioSource>> entry in pathToFxSources) {
        var sources = entry.Value;
        // Clearing the marker lets PlayFx reuse these stopped sources again.
        if (pathToPaused.ContainsKey(entry.Key))
          pathToPaused.Remove(entry.Key);
        for (var i = 0; i < sources.Count; i++) {
          sources[i].Stop();
        }
      }
    }

    public void StopFx(string resourcePath) {
      if (pathToFxSources.ContainsKey(resourcePath)) {
        if (pathToPaused.ContainsKey(resourcePath))
          pathToPaused.Remove(resourcePath);
        var sources = pathToFxSources[resourcePath];
        for (var i = 0; i < sources.Count; i++) {
          if (sources[i] != null) {
            sources[i].Stop();
          }
        }
      }
    }

    public void PauseFx() {
      foreach (KeyValuePair<string, List<UnityEngine.AudioSource>> entry in pathToFxSources) {
        var sources = entry.Value;
        for (var i = 0; i < sources.Count; i++) {
          if (sources[i].isPlaying) {
            sources[i].Pause();
            // Marked only when a source was actually playing, so paths with nothing playing stay
            // reusable.
            pathToPaused[entry.Key] = true;
          }
        }
      }
    }

    public void PauseFx(string resourcePath) {
      if (pathToFxSources.ContainsKey(resourcePath)) {
        var sources = pathToFxSources[resourcePath];
        for (var i = 0; i < sources.Count; i++) {
          if (sources[i].isPlaying) {
            sources[i].Pause();
            pathToPaused[resourcePath] = true;
          }
        }
      }
    }

    /// <summary>
    /// 指定したパスの音声ファイルがトラックとして再生中かどうかを取得する
    /// </summary>
    /// <param name="resourcePath"></param>
    /// <returns></returns>
    public bool IsTrackPlaying(string resourcePath) {
      // Both must hold: a stopped track or a different path gives false.
      return trackSource.isPlaying && trackResourcePath == resourcePath;
    }

    /// <summary>
    /// トラック再生を行う
    /// 常に最新の再生リクエストが通る
    /// ループ再生が有効化される
    /// </summary>
    /// <param name="resourcePath">Resources/から見たトラックのパス</param>
    public void PlayTrack(string resourcePath) {
      trackSource.Stop();
      trackSource.clip = GetAudioClip(resourcePath);
      trackSource.loop = true;
      trackSource.Play();

      trackResourcePath = resourcePath;
    }

    public void StopTrack() {
      trackSource.Stop();
      trackResourcePath = null;
    }

    /// <summary>
    /// Loads a clip on first request and caches it. A missing resource, or one that is not an
    /// AudioClip, throws ArgumentException and is not cached, so later calls try loading again.
    /// </summary>
    private UnityEngine.AudioClip GetAudioClip(string resourcePath) {
      if (!pathToAudioClip.ContainsKey(resourcePath)) {
        var clip = UnityEngine.Resources.Load(resourcePath) as UnityEngine.AudioClip;
        if (clip == null) {
          throw new ArgumentException("No AudioClip resource at path: " + resourcePath);
        }
        pathToAudioClip[resourcePath] = clip;
      }
      return pathToAudioClip[resourcePath];
    }

    public bool IsMuted {
      get {
        return isMuted;
      }
      set {
        // Sets the field and the music source together, then every pooled effect source, including
        // idle and paused ones.
        isMuted = trackSource.mute = value;
        foreach (KeyValuePair<string, List<UnityEngine.AudioSource>> entry in pathToFxSources) {
          var sources = entry.Value;
          for (var i = 0; i < sources.Count; i++) {
            sources[i].mute = value;
          }
        }
      }
    }
  }
}
