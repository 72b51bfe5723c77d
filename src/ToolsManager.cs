/*
 * Holds one effect source and one music source on a GameObject named Audio, made when the
 * singleton is first used. It also keeps a list of timed calls that MainMono's Update drains each
 * frame. Sounds load by index from Resources, so PlayAudio(2) plays Audio/Effect2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// Sound, delayed calls and Resources prefabs.
    /// </summary>
    public class ToolsManager : Singleton<ToolsManager>
    {
        private AudioSource m_audioEffect;
        private AudioSource m_audioBg;
        // Each pending call with the Time.time it is due at.
        private List<KeyValuePair<float, Action>> m_listDelay = new List<KeyValuePair<float, Action>>();

        public ToolsManager()
        {
            GameObject go = new GameObject("Audio");
            m_audioEffect = go.AddComponent<AudioSource>();
            m_audioBg = go.AddComponent<AudioSource>();
        }

        // isLoop: whether the clip repeats; effects play once and music loops unless told otherwise.
        public void PlayAudio(int index, bool isLoop = false)
        {
            // When the effect switch is saved as "false", the clip is not even loaded; SwitchAudio
            // only mutes the source.
            if (PlayerPrefs.GetString("FMouseSwitch") != "false")
            {
                __Play(m_audioEffect, "Audio/Effect" + index, isLoop);
            }
        }
        public void PlayBgAudio(int index, bool isLoop = true)
        {
            __Play(m_audioBg, "Audio/Bg" + index, isLoop);
        }
        public void SwitchAudio(bool isOn)
        {
            m_audioEffect.mute = !isOn;
        }
        public void SwitchBgAudio(bool isOn)
        {
            m_audioBg.mute = !isOn;
        }
        public void DelayCall(float time, Action action)
        {
            // Due times are absolute: DelayCall(2, a) made at Time.time 10 runs a on the first
            // frame at or after 12.
            m_listDelay.Add(new KeyValuePair<float, Action>(Time.time + time, action));
        }
        public void RemoveAllDelay()
        {
            m_listDelay.Clear();
        }
        public GameObject ResourcesLoad(string path)
        {
            return GameObject.Instantiate(Resources.Load<GameObject>(path));
        }
        public void DestroyObj(GameObject go)
        {
            GameObject.Destroy(go);
        }
        public void Update()
        {
            __Update();
        }

        private void __Play(AudioSource source, string path, bool isLoop)
        {
            // There is one source per kind, so a new clip cuts off the one still playing on that
            // source.
            source.clip = Resources.Load<AudioClip>(path);
            source.loop = isLoop;
            source.Play();
        }

        private void __Update()
        {
            for (int i = 0; i < m_listDelay.Count; i++)
            {
                if (m_listDelay[i].Key <= Time.time)
                {
                    Action action = m_listDelay[i].Value;
                    // The entry is removed before the call and i steps back, so the next entry is
                    // not skipped. Calls that an action adds are seen in this same pass, and a
                    // RemoveAllDelay from inside an action ends the pass.
                    m_listDelay.RemoveAt(i--);
                    action();
                }
            }
        }
    }
}
