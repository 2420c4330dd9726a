// Stand-in for the FMOD sound device (FMOD, FMOD.Studio, FMODUnity): nothing is heard; it records
// each one-shot, each event instance's start, stop and release, and each VCA's volume.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// A handle; the default one is not valid.
    /// </summary>
    public struct EventInstance
    {
        internal int m_Id;
        internal string m_Path;

        public bool isValid() => m_Id != 0 && !FMODUnity.RuntimeManager.s_Released.Contains(m_Id);

        public RESULT start() => FMODUnity.RuntimeManager.Record(this, "start");
        public RESULT stop(STOP_MODE mode) => FMODUnity.RuntimeManager.Record(this, "stop");

        public RESULT release()
        {
            RESULT result = FMODUnity.RuntimeManager.Record(this, "release");
            FMODUnity.RuntimeManager.s_Released.Add(m_Id);
            return result;
        }
    }

    public struct VCA
    {
        internal string m_Path;

        public RESULT setVolume(float volume)
        {
            FMODUnity.RuntimeManager.s_Volumes[m_Path] = volume;
            FMODUnity.RuntimeManager.s_Log.Add($"volume {m_Path} {volume}");
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    using FMOD;
    using FMOD.Studio;

    public static class RuntimeManager
    {
        internal static readonly List<string> s_Log = new List<string>();
        internal static readonly Dictionary<string, float> s_Volumes = new Dictionary<string, float>();
        internal static readonly HashSet<int> s_Released = new HashSet<int>();
        private static int s_NextId;

        static RuntimeManager()
        {
            Engine.ResetAll += () =>
            {
                s_Log.Clear();
                s_Volumes.Clear();
                s_Released.Clear();
            };
        }

        /// <summary>
        /// What was played, in order: "oneshot PATH", "start PATH", "stop PATH", "release PATH",
        /// "volume PATH VALUE".
        /// </summary>
        public static IReadOnlyList<string> Log => s_Log.ToList();

        public static IReadOnlyDictionary<string, float> Volumes => new Dictionary<string, float>(s_Volumes);

        public static void PlayOneShot(string path, Vector3 position = default) => s_Log.Add("oneshot " + path);

        public static EventInstance CreateInstance(string path) => new EventInstance { m_Id = ++s_NextId, m_Path = path };

        public static VCA GetVCA(string path) => new VCA { m_Path = path };

        internal static RESULT Record(EventInstance instance, string what)
        {
            if (!instance.isValid()) return RESULT.ERR_INVALID_HANDLE;
            s_Log.Add(what + " " + instance.m_Path);
            return RESULT.OK;
        }
    }
}
