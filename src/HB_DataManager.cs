using System.IO;
using UnityEngine;

namespace drabeZa
{
    /// <summary>
    /// The saved data, read from HB_JsonData.json in persistentDataPath on first use.
    /// </summary>
    public class HB_DataManager
    {
        public HB_JsonData data;
        private string m_path = Path.Combine(Application.persistentDataPath, "HB_JsonData.json");

        public HB_DataManager()
        {
            data = File.Exists(m_path) ? JsonUtility.FromJson<HB_JsonData>(File.ReadAllText(m_path)) : new HB_JsonData();
        }

        public void SaveByJson()
        {
            File.WriteAllText(m_path, JsonUtility.ToJson(data));
        }
    }
}
