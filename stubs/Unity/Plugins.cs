// Stand-ins for the plug-ins the scripts call: DOTween (DG.Tweening), the VR samples' gaze item
// (VRStandardAssets.Utils.VRInteractiveItem), the video player (MediaPlayerCtrl: a plain stand-in
// that decodes nothing), the headset SDKs (SvrPlugin, CCMessageBridge, CCPmApi: they print what was
// asked). Written from the callers; not the makers' code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween
    {
        internal RectTransform target;
        internal bool onY;
        internal float from, to, duration, elapsed;

        internal void Apply(float t)
        {
            if (target == null) return;
            Vector2 p = target.anchoredPosition;
            float v = from + (to - from) * Math.Min(1f, t);
            if (onY) p.y = v; else p.x = v;
            target.anchoredPosition = p;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.elapsed += deltaTime;
                t.Apply(t.duration <= 0 ? 1 : t.elapsed / t.duration);
                if (t.elapsed >= t.duration) tweens.Remove(t);
            }
        }

        internal static Tweener To(RectTransform target, bool onY, float endValue, float duration)
        {
            var t = new Tweener { target = target, onY = onY, to = endValue, duration = duration };
            t.from = onY ? target.anchoredPosition.y : target.anchoredPosition.x;
            tweens.Add(t);
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete it first jumps to its end. A null or finished tween is left alone.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !DOTween.tweens.Remove(t)) return;
            if (complete) t.Apply(1);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, false, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return DOTween.To(target, true, endValue, duration);
        }
    }
}

namespace VRStandardAssets.Utils
{
    /// <summary>A gaze target: the headset's gaze (the host) calls the methods, which raise the events.</summary>
    public class VRInteractiveItem : MonoBehaviour
    {
        public event Action OnOver, OnOut, OnClick, OnDoubleClick, OnUp, OnDown;
        public void Over() { OnOver?.Invoke(); }
        public void Out() { OnOut?.Invoke(); }
        public void Click() { OnClick?.Invoke(); }
    }
}

/// <summary>Video player: READY a frame after Load, the position advancing by frame time while it plays, OnEnd at the length.</summary>
public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public delegate void VideoEnd();

    /// <summary>The length of every video, in milliseconds: a setting of the host.</summary>
    public static int Length = 60000;

    public GameObject m_TargetMaterial;
    public VideoEnd OnEnd;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    bool loading;
    float position;
    public float Volume { get; private set; } = 1f;
    public string Url { get; private set; }

    public void Load(string url)
    {
        Debug.Log("MediaPlayerCtrl: Load " + url);
        Url = url;
        position = 0;
        state = MEDIAPLAYER_STATE.NOT_READY;
        loading = true;
    }

    void Update()
    {
        if (loading) { loading = false; state = MEDIAPLAYER_STATE.READY; }
        else if (state == MEDIAPLAYER_STATE.PLAYING)
        {
            position += Time.deltaTime * 1000f;
            if (position >= Length)
            {
                position = Length;
                state = MEDIAPLAYER_STATE.END;
                OnEnd?.Invoke();
            }
        }
    }

    public void Play() { if (Url != null && !loading) state = MEDIAPLAYER_STATE.PLAYING; }
    public void Pause() { if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { if (Url != null) state = MEDIAPLAYER_STATE.STOPPED; }
    public void UnLoad() { Url = null; loading = false; position = 0; state = MEDIAPLAYER_STATE.NOT_READY; }
    public void SeekTo(int ms) { position = Math.Max(0, Math.Min(ms, GetDuration())); }
    public int GetSeekPosition() { return (int)position; }
    public int GetDuration() { return Url == null ? 0 : Length; }
    public void SetVolume(float volume) { Volume = volume; }
    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
}

/// <summary>The headset SDK: a plain stand-in that prints what was asked.</summary>
public class SvrPlugin
{
    public static SvrPlugin Instance { get; } = new SvrPlugin();
    public void EndVr() { Debug.Log("SvrPlugin: EndVr"); }
}

/// <summary>The headset's key bridge: the host presses the volume keys, the scripts listen.</summary>
public class CCMessageBridge
{
    public static CCMessageBridge Instance { get; } = new CCMessageBridge();
    public event Action VolumeUp, VolumeDown;
    public void PressVolumeUp() { VolumeUp?.Invoke(); }
    public void PressVolumeDown() { VolumeDown?.Invoke(); }
}

/// <summary>The headset's package installer: a plain stand-in that prints what was asked.</summary>
public static class CCPmApi
{
    public static void bind() { Debug.Log("CCPmApi: bind"); }
    public static void install(string name, string path) { Debug.Log("CCPmApi: install " + name + " from " + path); }
}
