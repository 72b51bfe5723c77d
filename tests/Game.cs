using System;
using System.IO;
using System.Reflection;
using drabeZa;
using UnityEngine;
using Xunit;

// Each game owns the process's engine, console and data folder while it runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace drabeZa.Tests
{
    /// <summary>
    /// A fresh game started as play/ starts it, with its own saved-data folder, driven by
    /// play/'s commands.
    /// </summary>
    public class Game
    {
        // Screen x of rope slots 1 to 4, and the y of the rope line and of the box.
        private static readonly int[] SlotX = { 0, 310, 463, 617, 770 };
        private const int RopeY = 1152;
        private readonly StringWriter m_out = new StringWriter();
        public readonly string Folder;

        public Game(string folder = null)
        {
            Folder = folder ?? Directory.CreateTempSubdirectory("drabeZa").FullName;
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
            // An empty scene, a filled ad, and every Singleton made anew on its first use.
            Engine.Reset();
            welvabex.LyAds.hasAd = true;
            foreach (Type type in typeof(MainMono).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    typeof(Singleton<>).MakeGenericType(type).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                }
            }
            Console.SetOut(m_out);
            Program.Start();
        }

        public HB_JsonData Data => Singleton<HB_DataManager>.Instance.data;
        public GoldHandle Gold => GameObject.Find("MainMono").GetComponent<MainMono>().GetGoldHandle();
        public string Output => m_out.ToString();

        /// <summary>
        /// Closes this game and starts another on the same saved data.
        /// </summary>
        public Game Restart() => new Game(Folder);

        /// <summary>
        /// Runs play/ commands and returns what they printed.
        /// </summary>
        public string Run(params string[] commands)
        {
            int start = m_out.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                Program.Run(command);
            }
            return m_out.ToString().Substring(start);
        }

        public string Show() => Run("show");

        public void Drag(int fromSlot, int toSlot)
        {
            Run($"press {SlotX[fromSlot]} {RopeY}", $"move {SlotX[toSlot]} {RopeY}", "release");
        }

        public void TapBox() => Run("press 540 672", "release");

        /// <summary>
        /// From the hub of a first run: starts level 1 and undoes its one crossing.
        /// </summary>
        public void SolveFirstLevel()
        {
            Run("click PanelRedPacketMain/startBtn");
            Drag(2, 1);
        }
    }
}
